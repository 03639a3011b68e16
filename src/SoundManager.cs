/*
 * Drives an audio settings panel. ClickConfigBtn opens the configBtnlist buttons by tweening each
 * from local x 0 out to its scene x while fading it in, and closes them by the reverse. isOpen
 * tracks the requested state, while isOpenComplete is set only by the fade-in end callback, so the
 * music and voice handlers ignore clicks until opening finishes. Those handlers flip
 * AudioManager's sound and voice flags, restart or stop audio, and call UpdateTexture to tint the
 * buttons from the flags. A touch outside soundBtn and every config button closes an open panel.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    [Header("サウンドボタン"),SerializeField]
    private tk2dButtonController soundBtn;

    [Header("設定ボタン"), SerializeField]
    private tk2dButtonController[] configBtnlist;

    [Header("アニメーション時間"), SerializeField]
    private float animationTime = 0.75f;

    /// <summary>
    /// Open x positions taken in Awake from the scene layout; Open tweens back to them, while 0 is
    /// the closed position.
    /// </summary>
    private float[] defPos;

    private Color colorTemp;

    private bool isOpen = false;
    private bool isOpenComplete = false;

    private bool isSound = false;

    void Update()
    {
        // Touches on soundBtn or a config button are excluded, so touching those buttons never
        // closes the panel from here.
        if (isOpen && SingletonCustom<TouchManager>.Instance.CheckTouchDown() && !CheckTouchBtn())
        {
            Close();
        }
    }

    void Awake()
    {
        defPos = new float[configBtnlist.Length];

        for (int i = 0; i < configBtnlist.Length; i++)
        {
            defPos[i] = configBtnlist[i].transform.localPosition.x;
        }
    }

    private void OnEnable()
    {
        for (int i = 0; i < configBtnlist.Length; i++)
        {
            iTween.Stop(configBtnlist[i].gameObject);
            // On every enable the buttons snap to the closed state, at x 0 and fully transparent.
            // Running tweens are stopped first so none move them afterwards.
            configBtnlist[i].transform.SetLocalPositionX(0);

            configBtnlist[i].ColorA = 0.0f;
        }

        UpdateTexture();
    }

    private void UpdateTexture()
    {
        Debug.Log("UpdateTexture");
        soundBtn.TextureName = SingletonCustom<AudioManager>.Instance.IsSound() ? GameDataParams.SOUND_ON_TEX_NAME : GameDataParams.SOUND_OFF_TEX_NAME;

        for (int i = 0; i < configBtnlist.Length; i++)
        {
            // Button 0 is tinted from the sound flag and every other button from the voice flag.
            // Each tint goes to the button and to the tk2dSprite on its first child, which every
            // button must have.
            if(i == 0)
            {
                if (SingletonCustom<AudioManager>.Instance.IsSound())
                {
                    configBtnlist[i].Color = ColorPalet.white;
                    configBtnlist[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = ColorPalet.white;
                }
                else
                {
                    configBtnlist[i].Color = ColorPalet.gray;
                    configBtnlist[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = ColorPalet.gray;
                }
            }else{
                if (SingletonCustom<AudioManager>.Instance.IsVoiceFlg())
                {
                    configBtnlist[i].Color = ColorPalet.white;
                    configBtnlist[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = ColorPalet.white;
                }
                else
                {
                    configBtnlist[i].Color = ColorPalet.gray;
                    configBtnlist[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = ColorPalet.gray;
                }
            }
        }
    }

    private bool CheckTouchBtn()
    {
        if (SingletonCustom<TouchManager>.Instance.CheckHitObject(this.soundBtn.gameObject))
        {
            return true;
        }
        for(int i = 0; i < configBtnlist.Length; i++)
        {
            if (SingletonCustom<TouchManager>.Instance.CheckHitObject(configBtnlist[i].gameObject))
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// 設定ボタンクリック
    /// </summary>
    public void ClickConfigBtn()
    {
        // すでに開いていたら閉じる
        if (isOpen == true)
        {
            Close();
            return;
        }

        // 開く
        Open();
    }

    // 開く
    private void Open()
    {
        if (isOpen == true) return;

        for (int i = 0; i < configBtnlist.Length; i++)
        {
            iTween.Stop(configBtnlist[i].gameObject);
            // The tween ignores time scale, so the panel still animates while the game's time
            // scale is 0.
            iTween.MoveTo(configBtnlist[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.X, defPos[i], iTween.PARAM_LIST.TIME, animationTime, iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));

            // Only alpha changes, so the white or gray tint from UpdateTexture survives the fade.
            // The fade takes half the move time, and every button gets the OpenComplete end
            // callback; each call sets the same flag.
            colorTemp = configBtnlist[i].Color;
            colorTemp.a = 1.0f;
            iTween.ColorTo(configBtnlist[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, animationTime * 0.5f, iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
                ,iTween.PARAM_LIST.CALL_END_METHOD, ((System.Action)OpenComplete)));
        }

        isOpen = true;
        // Music and voice clicks stay blocked until OpenComplete runs at the end of the fade.
        isOpenComplete = false;
    }

    public void OpenComplete()
    {
        isOpenComplete = true;
    }

    // 閉じる
    private void Close()
    {
        if (isOpen == false) return;
        
        for (int i = 0; i < configBtnlist.Length; i++)
        {
            iTween.Stop(configBtnlist[i].gameObject);
            // Closing tweens back to x 0 and alpha 0 with no end callback. isOpenComplete is
            // cleared at once, so the buttons stop responding as soon as closing starts.
            iTween.MoveTo(configBtnlist[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.X, 0, iTween.PARAM_LIST.TIME, animationTime, iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));

            colorTemp = configBtnlist[i].Color;
            colorTemp.a = 0.0f;
            iTween.ColorTo(configBtnlist[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, animationTime* 0.5f, iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
        }

        isOpen = false;
        isOpenComplete = false;
    }

    public void ClickMusicBtn()
    {
        if (isOpen == false || isOpenComplete == false) return;

        // Sound on: clear the flag, then stop BGM, both voice sets and SE, each call passing its
        // enum's MAX_NUM.
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            SingletonCustom<AudioManager>.Instance.SetSoundFlg(false);
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_BOY_INDEX.MAX_NUM, false);
            SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_GIRL_INDEX.MAX_NUM, false);
            SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.MAX_NUM);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.SetSoundFlg(true);

            // Sound off: set the flag and start the BGM for the current scene. That is the menu
            // track on the title scene, the challenge track on the challenge scene, and otherwise
            // the track of the stage numbered by GameSaveData's selected stage.
            if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.TITLE))
            {
                SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true,0.0f,GameDataParams.BGM_VOLUME,1.0f,0.0f);
            }
            else if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
            {
                SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f, 0.0f);
            }
            else
            {
                SingletonCustom<AudioManager>.Instance.BgmPlay(SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm(), true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f, 0.0f);
            }
        }

        UpdateTexture();
        // UpdateTexture runs after the flag change so the tints match, and the click sound is
        // requested in both directions.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
    }

    public void ClickVoiceBtn()
    {
        if (isOpen == false || isOpenComplete == false) return;

        if (SingletonCustom<AudioManager>.Instance.IsVoiceFlg())
        {
            SingletonCustom<AudioManager>.Instance.SetVoiceFlg(false);

        }
        else
        {
            // Turning voice on while sound is off only turns sound on and restarts the BGM. The
            // voice flag stays off, so a second press is needed to enable voice.
            if (SingletonCustom<AudioManager>.Instance.IsSound() == false)
            {
                SingletonCustom<AudioManager>.Instance.SetSoundFlg(true);

                // IsSound is read again so the BGM starts only if SetSoundFlg took effect.
                if (SingletonCustom<AudioManager>.Instance.IsSound())
                {
                    if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.TITLE))
                    {
                        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f, 0.0f);
                    }
                    else if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
                    {
                        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f, 0.0f);
                    }
                    else
                    {
                        SingletonCustom<AudioManager>.Instance.BgmPlay(SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm(), true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f, 0.0f);
                    }
                }
            }else{
                SingletonCustom<AudioManager>.Instance.SetVoiceFlg(true);
            }

            
        }

        UpdateTexture();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
    }
}
