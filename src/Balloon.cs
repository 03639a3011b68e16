/*
 * Shows a speech balloon above a player. Show picks a random line from BalloonTextData for the
 * given scene and redirects the back-player slot to the multiplayer slot in multi mode. It then
 * widens the sliced sprite to fit the text and hands off to BalloonMove, which scales the balloon
 * in, holds it, scales it out and deactivates it. Init stops tweens and collapses every balloon to
 * zero scale. The three serialized arrays share one player index, so their entries must line up
 * slot for slot.
 */
using UnityEngine;

public class Balloon : MonoBehaviourExtension
{
    /*--------------------------------------------------
		* const
		*--------------------------------------------------*/
    public enum Type
    {
        /// <summary>
        /// These values index arrayRootBalloon, arraySpBalloon and arrayText directly, so each
        /// array needs at least three entries in this order.
        /// </summary>
        FRONT_PLAYER = 0,
        BACK_PLAYER_SINGLE = 1,
        BACK_PLAYER_MULTI = 2,
    }

    public enum Scene
    {
        POINT_GET,
        POINT_LOSS,
        MISS_RECEIVE,
        WIN,
        LOSE,
    }

	/* const val.
	---------------------------------------------------*/
    private readonly float TEXT_BASE_SIZE = 72.0f;
    /// <summary>
    /// Added once per character of text: a 5-character line gives a width of 72 + 38 × 5 = 262.
    /// </summary>
    private readonly float TEXT_OFFSET = 38.0f;

	/*--------------------------------------------------
		* val
		*--------------------------------------------------*/

	/* シリアライズ.
	---------------------------------------------------*/
    [SerializeField]
    [Header("吹き出しルートオブジェクト")]
    Transform[] arrayRootBalloon;
    [SerializeField]
    [Header("吹き出し画像")]
    tk2dSlicedSprite[] arraySpBalloon;
    [SerializeField]
    [Header("吹き出しテキスト")]
    TextMesh[] arrayText;

	/*--------------------------------------------------
		* func
		*--------------------------------------------------*/

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init ()
    {
        for(int i = 0; i < arrayRootBalloon.Length; i++)
        {
            // Stopping the tween before zeroing the scale keeps a running ScaleTo from overwriting
            // the reset on later frames.
            iTween.Stop(arrayRootBalloon[i].gameObject);
            arrayRootBalloon[i].SetLocalScale(0, 0, 1);
        }
    }

    /// <summary>
    /// 吹き出し表示
    /// </summary>
    /// <param name="_focus_player"></param>
    /// <param name="_scene"></param>
    public void Show(int _focus_player, Scene _scene)
    {
        // If _scene matched no case, txt stays empty and the balloon is sized to the bare base
        // width of 72.
        string txt = string.Empty;

        switch (_scene)
        {
            case Scene.POINT_GET:
                txt = BalloonTextData.PointGet[Random.Range(0, BalloonTextData.PointGet.Length)];
                break;
            case Scene.POINT_LOSS:
                txt = BalloonTextData.PointLoss[Random.Range(0, BalloonTextData.PointLoss.Length)];
                break;
            case Scene.WIN:
                txt = BalloonTextData.Win[Random.Range(0, BalloonTextData.Win.Length)];
                break;
            case Scene.LOSE:
                txt = BalloonTextData.Lose[Random.Range(0, BalloonTextData.Lose.Length)];
                break;
            case Scene.MISS_RECEIVE:
                txt = BalloonTextData.MissReceive[Random.Range(0, BalloonTextData.MissReceive.Length)];
                break;
        }

        // In multi mode, index 1 is redirected to index 2, so callers pass BACK_PLAYER_SINGLE for
        // the back player whatever the mode.
        if (_focus_player == (int)Type.BACK_PLAYER_SINGLE && GameSaveData.GetSelectGameMode() == GameSaveData.MainGameMode.MULTI)
            _focus_player = (int)Type.BACK_PLAYER_MULTI;

        arrayRootBalloon[_focus_player].SetLocalScale(0, 0, 1);
        arrayRootBalloon[_focus_player].gameObject.SetActive(true);
        // Only the width is recomputed; the height keeps the sprite's current y.
        arraySpBalloon[_focus_player].dimensions = new Vector2(TEXT_BASE_SIZE + TEXT_OFFSET * txt.Length, arraySpBalloon[_focus_player].dimensions.y);
        arrayText[_focus_player].text = txt;

        BalloonMove(_focus_player);

    }

    private void BalloonMove(int _idx)
    {
		arrayRootBalloon[_idx].SetLocalScale(0, 0, 1);
		// Timeline: a random 0–0.1 s start delay, then a 0.5 s grow with overshoot. The shrink
		// starts 1.4 s later and takes 0.1 s. At 1.51 s the balloon is stopped, zeroed and
		// deactivated, 0.01 s after the shrink should finish.
		WaitAfterExec(Random.Range(0.0f, 0.1f), () =>
        {
            iTween.ScaleTo(arrayRootBalloon[_idx].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
            WaitAfterExec(1.4f, () =>
            {
                iTween.ScaleTo(arrayRootBalloon[_idx].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0f, iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, 0.1f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart));
            });
            WaitAfterExec(1.51f, () =>
            {
                iTween.Stop(arrayRootBalloon[_idx].gameObject);
                arrayRootBalloon[_idx].SetLocalScale(0, 0, 1);
                arrayRootBalloon[_idx].gameObject.SetActive(false);
            });
        });    
    }
}
