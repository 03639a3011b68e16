/*
 * Holds static pools of balloon lines, grouped by game event. Balloon.Show picks one line
 * uniformly at random from the pool matching its scene and sizes the balloon by that line's
 * character count.
 */
using UnityEngine;

/// <summary>
/// 吹き出しのテキストデータに関するクラスの話
/// </summary>
public class BalloonTextData
{
    /*--------------------------------------------------
		* const
		*--------------------------------------------------*/
	
	/* const val.
	---------------------------------------------------*/
	public static readonly string[] PointGet =
        new string[] 
        {
            "どうだ！",
            "狙い通り！",
            "決まった！",
            "よし！",
            "計画通り…！",
            "本気でいく！",
            "ここはゆずれない！",
            "全力だっ！",
            "ついてこれるかな？",
            "いっただきィ！",
            "絶好調だ",
            "サー！！！",
            "この調子！",
            "良いリズムだ"
        };

    /// <summary>
    /// Every pool must stay non-empty: Random.Range(0, 0) returns 0, and reading element 0 of an
    /// empty array throws.
    /// </summary>
    public static readonly string[] PointLoss =
        new string[]
        {
            "しまった…",
            "油断した…",
            "やられた…",
            "なん…だと…",
            "み、見えなかった…",
            "なにぃ！",
            "良い腕だ",
            "くそー",
            "只者じゃない…",
            "ちくしょう",
            "読み違えた…！",
            "はやい…",
            "す、すごい…",
            "なんてパワーだ",
            "そ、そんな…",
            "運も実力…"
        };

    /// <summary>
    /// Lines are shown whole on one balloon, so a longer line makes a wider balloon (38 units per
    /// character).
    /// </summary>
    public static readonly string[] Win =
        new string[]
        {
            "勝ったぁ！",
            "勝利！",
            "よぉし！",
            "いえーい！",
            "やったーー！",
            "ナイス！",
            "いい勝負だった"
        };

    public static readonly string[] Lose =
        new string[]
        {
            "あーあ…",
            "まさか…",
            "次こそは負けない！",
            "うそだ…",
            "つ…つよい…",
            "まけたぁ"
        };

    /// <summary>
    /// Shortest entries of all the pools; the one-character line gives a balloon width of 72 + 38 =
    /// 110.
    /// </summary>
    public static readonly string[] MissReceive =
        new string[]
        {
            "！",
            "しまった！"
        };
}
