/*
 * Runs the gacha menu panel: it shows the saved point total as sprite digits, slides the panel in
 * and out, and offers ways to earn points. Update reads the total from GameSaveData again once per
 * accumulated second, so changes made elsewhere show up within about a second. Earning points by
 * video runs from ClickPlayMove through a confirmation dialog to PlayVideoAd, whose ad result
 * reaches CompleteVideoAd. CompleteVideoAd then credits the points, redraws the total at once and
 * restarts the gacha BGM.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaMenu : MonoBehaviour
{
    [SerializeField] Scene_Gacha sceneGacha;

    [SerializeField] GameObject active;

    [SerializeField] GameObject frame;

    [SerializeField] GameObject pointObj;

    [SerializeField, Header("所持ポイントテキスト")] NumberSpriteManager textHavePoint;

    [SerializeField] tk2dSprite getPointBt;

    [SerializeField] GameObject instructionText;

    Vector3 instructionDefPos;

    /// <summary>
    /// Seconds accumulated since the last point refresh in Update; set back to zero each time it
    /// reaches 1.
    /// </summary>
    float intervalTime;

    /// <summary>
    /// Fades the instruction text to fully opaque white over one second, revealing it.
    /// </summary>
    public void ShowInstructionText()
    {
        iTween.ColorTo(instructionText, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 1f), iTween.PARAM_LIST.TIME, 1f));
    }

    public void HideInstructionText()
    {
    }

    /// <summary>
    /// Stops any running tween on the instruction text first, so the new looping move does not
    /// stack on it, then bobs the text to local y -10 and back with a 1-second ping-pong.
    /// </summary>
    public void InstructionTextMoveComp()
    {
        iTween.Stop(instructionText);
        iTween.MoveTo(instructionText, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, -10f, iTween.PARAM_LIST.TIME, 1f,
            iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutQuad));
    }

    void Start()
    {
        // Fills the total immediately so it is not blank during the first second, before Update's
        // first refresh.
        textHavePoint.SetNumber(GameSaveData.GetHavePoint().ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
        getPointBt.SetSprite("tex_point_get_0");
    }

    void Update()
    {
        // At 60 fps deltaTime is about 0.0167, so the refresh fires roughly every 60 frames; the
        // counter is reset to 0 rather than reduced by 1, so any overshoot past 1 is dropped.
        intervalTime += Time.deltaTime;
        if (intervalTime >= 1f)
        {
            textHavePoint.SetNumber(GameSaveData.GetHavePoint().ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
            CheckCanPlayVideoAds();
            intervalTime = 0f;
        }
    }

    void CheckCanPlayVideoAds()
    {
    }

    public void Show()
    {
        StartCoroutine(_Show());
    }

    IEnumerator _Show()
    {
        if (active.activeSelf)
            yield return null;

        active.SetActive(true);
        // Collapses the frame vertically and moves the points 800 units right so the tweens start
        // hidden. After 0.3 s the frame grows to full height over 0.2 s, and 0.1 s later,
        // overlapping that, the points slide back to x 0.
        frame.transform.SetLocalScaleY(0);
        pointObj.transform.SetLocalPositionX(800);
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(frame, iTween.Hash("y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(pointObj, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void Hide()
    {
        StartCoroutine(_Hide());
    }

    IEnumerator _Hide()
    {
        if (!active.activeSelf)
            yield return null;

        active.SetActive(false);
        ShowInstructionText();
        yield return new WaitForSeconds(0.1f);
    }

    public void ClickDebugPoint()
    {
        // Adds one single-pull cost to the saved total; the displayed number catches up on the
        // next Update refresh.
        GameSaveData.AddHavePoint(sceneGacha.PLAY_POINT, true);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickPlayMove()
    {
        if (!sceneGacha.IsActive())
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // The offer dialog opens only when a video ad can play; otherwise the click just plays the
        // button sound.
        if (AdManager.Instance.IsCanPlayVideoAds(false))
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "動画を見て" + 100 + "Pを" + System.Environment.NewLine + "獲得しますか？",
                DM.PARAM_LIST.SHOW_BACK_FADE, true
                , DM.PARAM_LIST.DIALOG_SIZE_H, 380f, DM.PARAM_LIST.DIALOG_SIZE_W, 600f
                , DM.PARAM_LIST.CALL_BACK, DM.List(PlayVideoAd, null));
        }
    }

    /// <summary>
    /// GachaResult calls this when a retry costs more than the player holds. With no ad available
    /// it shows only a notice; otherwise the dialog's callback leads to ClickPoingGet and the
    /// PointGetManager dialog.
    /// </summary>
    public void PlayPointNone()
    {
        bool isNotPoint = !AdManager.Instance.IsCanPlayVideoAds(false);

        if (isNotPoint)
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません",
                DM.PARAM_LIST.SHOW_BACK_FADE, true
                , DM.PARAM_LIST.DIALOG_SIZE_H, 420f, DM.PARAM_LIST.DIALOG_SIZE_W, 600f);
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？"
                , DM.PARAM_LIST.SHOW_BACK_FADE, true
                , DM.PARAM_LIST.DIALOG_SIZE_H, 420f, DM.PARAM_LIST.DIALOG_SIZE_W, 600f
                , DM.PARAM_LIST.CALL_BACK, DM.List(ClickPoingGet, null));
        }
    }

    void OpenPointGetDialog(bool _success)
    {
        if (_success)
        {
            SingletonCustom<PointGetProduction>.Instance.Play(GameDataParams.VIDEO_AD_POINT, true, null, 0, true);
        }

        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true, 0, GameDataParams.BGM_VOLUME);
        }
    }

    public void ClickPoingGet()
    {
        if (!sceneGacha.IsActive())
            return;

        SingletonCustom<PointGetManager>.Instance.OpenDialog();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// The ad reports back through the lambda, and CompleteVideoAd receives whether playback
    /// succeeded.
    /// </summary>
    void PlayVideoAd()
    {
        //ビデオ広告の再生を管理するクラスに描画を依頼
        AdManager.Instance.PlayVideoAds((b) => CompleteVideoAd(b));
    }

    void CompleteVideoAd(bool _success)
    {
        if (_success)
        {
            // Redraws the total right away instead of waiting up to a second for Update.
            GameSaveData.AddHavePoint(100, true);
            textHavePoint.SetNumber(GameSaveData.GetHavePoint().ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
            SingletonCustom<PointGetProduction>.Instance.Play(100, false, null, 0, true);
        }
        else
        {
        }

        // The gacha BGM restarts whether or not the ad succeeded, but only when sound is enabled.
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true, 0, GameDataParams.BGM_VOLUME);
        }
    }
}
