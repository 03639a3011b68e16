/*
 * Filters an InputField's text by deleting blank characters and a list of banned words whenever
 * Check is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputCheck : MonoBehaviour
{

	[SerializeField]
	private InputField text;
	private string defaultText;
	/// <summary>
	/// The whitespace entries come first, so words split by spaces, tabs or newlines are joined
	/// before the word entries are matched.
	/// </summary>
	private string[] delWord = new string[] {
		"\n","\t"," ",//ブランクの削除
		"エッチ","陰毛","いんもう","まんこ","ま○こ","まんk","マソコ","オメコ","ヴァギナ","クリトリス","ちんこ","ちんk","ちんちん","チンポ","ペニス","penis",
		"きんたま","肉棒","勃起","ボッキ","精子","射精","ザーメン","●～","○～","セックス","SEX","S○X","体位","淫乱","アナル","anus","おっぱい","oppai","おっぱお",
		"巨乳","きょにゅう","きょにゅー","貧乳","ひんにゅう","ひんにゅー","谷間","たにま","何カップ","なにカップ","手ブラ","てブラ","パンティ","ノーパン","乳首","ちくび","自慰","オナニ",
		"オナ二","オナヌ","マスターベーション","しこって","しこしこ","脱げ","ぬげ","脱いで","ぬいで","脱ごう","ぬごう","喘いで","あえいで","クンニ","フェラ","まんぐり",
		"パイズリ","風俗","ふうぞく","ふーぞく","ソープ","デリヘル","ヘルス","姦","包茎","ほうけい","童貞","どうてい","どうてー","どーてー","どーてい","性器","処女",
		"やりまん","乱交","バイブ","ローター","パイパン","中出し","中田氏","スカトロ","糞","うんこ","パコパコ","ぱいぱい","ノーブラ","手コキ","手マン","潮吹",
		"きもい","きめえ","変態","馬鹿","ばーか","baka","fuck","f*ck","ファック","不細工","ぶさいく","ブス","かす","基地外","気違い","くたばれ",
		"潰せ","bitch","ビッチ","死す","死な","死ぬ","しぬ","死ね","氏ね","死ん","殺さ","殺し","殺す","ころす","ころせ","殺そ","乞食","大麻",
		"麻薬","レイプ","犯し","うんち","ウンチ","�"};

	private void Start()
	{
		defaultText = text.text;
	}

	public void Check()
	{
		foreach(string value in delWord)
		{
			// Replace is ordinal and case-sensitive and runs entry by entry, so removing one entry
			// can join text into a match for a later entry.
			text.text = text.text.Replace(value, string.Empty);
		}
	}
}
