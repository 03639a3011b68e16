/*
 * Presents the gacha result in two modes chosen by Show. For a single pull, one 3D model spawns
 * under rootOperation, which FixedUpdate spins, and the title, stat panel and buttons tween in.
 * For five pulls, each anchor gets a hidden model plus a thumbnail sprite, and tapping an anchor
 * opens a detail dialog whose fresh model the player drags to rotate in Update. waitFlg stays true
 * while either reveal coroutine runs and blocks the title and retry buttons until it ends. Pull
 * results are read by index from sceneGacha's GetDataNo and GetDataColor arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaResult : MonoBehaviour
{
    [SerializeField]
    Scene_Gacha sceneGacha;       //ガチャシーンをセット


    [SerializeField] GameObject active;   //リザルトパネル

    /// <summary>
    /// Spawned result models, one slot per pull. Show destroys the old entries and reallocates the
    /// array with length 1 or 5.
    /// </summary>
    GameObject[] bowAndArrowObj;        // 最終結果の弓矢

    [SerializeField, Header("回転操作ルート")]
    Transform rootOperation;          //回転操作ルート

    [SerializeField] GameObject effect;

    [SerializeField] GameObject effectBack;

    [SerializeField] GameObject title;

    [SerializeField] GameObject color;

    [SerializeField] tk2dSprite backFade;

    [SerializeField, Header("5連用のリザルトに関するアンカー")]
    GameObject fiveAnchor;

    [SerializeField, Header("詳細ダイアログ表示中は弓矢ボタンをタッチできないようにするボタン")]
    GameObject buttonHide;

    /// <summary>
    /// ShowFivePlay loops over this array's length while bowAndArrowObj has 5 slots, so it must not
    /// hold more than five anchors.
    /// </summary>
    [SerializeField, Header("5連用の弓矢を表示するアンカー")]
    GameObject[] bowsAndArrowsAnchor = new GameObject[5];
    [SerializeField, Header("5連用の弓矢の色違いかを表示する")]
    GameObject[] bowsColorObj = new GameObject[5];

    [SerializeField, Header("5連用の詳細ダイアログのアンカー")]
    GameObject detailDialogAnchor;
    [SerializeField, Header("詳細ダイアログに表示する弓矢のアンカー")]
    GameObject detailBowAndArrowAnchor;
    [SerializeField, Header("詳細ダイアログの閉じるボタン")]
    GameObject detailDialogCloseButton;
    /// <summary>
    /// Model shown in the detail dialog. A non-null value means the dialog is open, and Update
    /// tracks touches only while it is set.
    /// </summary>
    GameObject detailRotObj;

    [SerializeField, Header("タッチエリア")]
    GameObject touchArea;

    /// <summary>
    /// Becomes true when a touch begins inside touchArea and stays true until the touch is
    /// released, even if the finger leaves the area, so a drag keeps rotating.
    /// </summary>
    bool isTouch;

    /// <summary>
    /// Blocks a second detail dialog from opening; HideDetailDialog clears it.
    /// </summary>
    bool isClickDetailButton;

    [SerializeField] GameObject paramAnchor;
    [SerializeField, Header("ボールパラメータ")]
    BallSelectManager ballParamManager;

    [SerializeField] GameObject titleBt;

    [SerializeField] GameObject retryBt;

    [SerializeField] GameObject retryFivePlayBt;

    [SerializeField] GameObject LineBt;

    [SerializeField] GameObject TwitterBt;

    [SerializeField] GameObject CameraBt;

    /// <summary>
    /// Starts true so the buttons ignore presses before the first reveal has finished.
    /// </summary>
    bool waitFlg = true;

    void Start()
    {
        buttonHide.SetActive(false);
    }

    void Update()
    {
        if (detailRotObj != null)
        {
            if (SingletonCustom<TouchManager>.Instance.TouchFlg(0))
            {
                if (SingletonCustom<TouchManager>.Instance.CheckHitObject(touchArea, 0))
                {
                    isTouch = true;
                }
            }
            else
            {
                isTouch = false;
            }
        }

        if (isTouch)
        {
            // Horizontal drag becomes yaw: a delta x of 10 rotates the anchor by -10 degrees about
            // Y that frame. All three components are written because CalcManager.mCalcVector3 is
            // shared scratch space and may hold stale values.
            CalcManager.mCalcVector3.x = 0;
            CalcManager.mCalcVector3.y = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x * -1f;
            CalcManager.mCalcVector3.z = 0;

            detailBowAndArrowAnchor.transform.Rotate(CalcManager.mCalcVector3);
        }
    }

    #region 表示、非表示系処理
    public void Show(bool isOnePlay = true)
    {
        active.SetActive(true);

        effect.SetActive(false);
        effectBack.SetActive(false);

        // The background dim fades from alpha 0 to 0.6 over 0.6 s.
        backFade.color = new Color(1, 1, 1, 0);
        iTween.ColorTo(backFade.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0.6f), "time", 0.6f, "easetype", iTween.EaseType.easeOutQuart));

        bool isFivePlay = !isOnePlay;
        fiveAnchor.SetActive(isFivePlay);

        int setCount = isOnePlay ? 1 : 5;
        // Destroys the previous models before reallocating the array, so repeated calls do not
        // leave old objects in the scene.
        if (bowAndArrowObj != null)
        {
            foreach (GameObject item in bowAndArrowObj)
            {
                if (item != null)
                    Destroy(item);
            }
        }
        bowAndArrowObj = new GameObject[setCount];

        if (isOnePlay)
        {
            // 1回ガチャの時のリザルト
            StartCoroutine(_Fase0());
        }
        else
        {
            // 5回ガチャの時のリザルト
            StartCoroutine(ShowFivePlay());
        }
    }

    public void Hide()
    {
        active.SetActive(false);
    }
    #endregion

    #region 1回ガチャのリザルト処理
    /// <summary>
    /// Each element is first put back in its hidden or off-screen state, so a retry replays from
    /// the same start.
    /// </summary>
    IEnumerator _Fase0()
    {
        waitFlg = true;
        ballParamManager.Init();

        paramAnchor.SetActive(true);

        paramAnchor.transform.localPosition = new Vector3(0, 0, -10);

        // Stops the previous ping-pong scale loop before zeroing the title; otherwise that looping
        // tween would keep overwriting the scale.
        iTween.Stop(title, "scale");
        title.transform.SetLocalScale(0, 0);
        color.transform.localPosition = new Vector3(250, -1500, -100);
        color.transform.localScale = new Vector3(1, 1, 1);
        paramAnchor.transform.SetLocalPositionY(-1500);

        //ボタンを非表示に再更新
        titleBt.transform.SetLocalScale(0, 0);
        retryBt.transform.SetLocalScale(0, 0);
        retryFivePlayBt.transform.SetLocalScale(0, 0);
        LineBt.transform.SetLocalScale(0, 0);
        TwitterBt.transform.SetLocalScale(0, 0);
        CameraBt.transform.SetLocalScale(0, 0);

        // ガチャ前の弓矢が出ていれば削除
        if (bowAndArrowObj[0] != null)
        {
            Destroy(bowAndArrowObj[0]);
            bowAndArrowObj[0] = null;
        }
        effectBack.SetActive(true);

        // The two-argument overload always fills slot 0.
        CreateGetItem(sceneGacha.GetDataNo[0], sceneGacha.GetDataColor[0]);

        yield return new WaitForSeconds(0.1f);
        // Runs 0.1 s after spawning, so at least one frame has passed and the new model's Start
        // has run.
        bowAndArrowObj[0].GetComponent<BowAndArrowScript>().ArrowPosSettingGacha();
        yield return new WaitForSeconds(1f);

        // The title bounces to 0.8 over 0.25 s, the menu slides in, and then the title pulses
        // between 0.8 and 1 forever.
        iTween.ScaleTo(title, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
        yield return new WaitForSeconds(0.25f);
        sceneGacha.menu.Show();
        iTween.ScaleTo(title, iTween.Hash("x", 1, "y", 1, "time", 1f, "islocal", true, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));

        //ボコしばり色違い時のパラメータを下げる
        if (sceneGacha.GetDataColor[0] != 0)
        {
            // The color panel rises from y -1500 to -10 only when the pulled color is not the
            // default value 0.
            iTween.MoveTo(color, iTween.Hash("y", -10f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        }

        // The stat panel rises from y -1500 to 0 over 0.5 s.
        iTween.MoveTo(paramAnchor, iTween.Hash("y", 0, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(0.5f);

        //ボタンを表示
        iTween.ScaleTo(titleBt, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(retryBt, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(retryFivePlayBt, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        ballParamManager.AnimationRarity((int)GameDataParams.GetBallData(sceneGacha.GetDataNo[0]).rarity);
        ballParamManager.AnimationSpeed(GameDataParams.GetBallData(sceneGacha.GetDataNo[0]).speed);
        ballParamManager.AnimationControl(GameDataParams.GetBallData(sceneGacha.GetDataNo[0]).control);
        ballParamManager.SetNameText(sceneGacha.GetDataNo[0]);
        yield return new WaitForSeconds(0.5f);

        // Buttons accept presses only after about 2.35 s in total (0.1 + 1 + 0.25 + 0.5 + 0.5).
        // The share buttons stay at zero scale.
        waitFlg = false;
    }
    #endregion

    #region 5回ガチャのリザルト処理
    /// <summary>
    /// paramAnchor is hidden and moved to the spot the detail dialog uses, and the color panel is
    /// scaled to zero, so ShowDetailDialog can scale both in per item.
    /// </summary>
    IEnumerator ShowFivePlay()
    {
        waitFlg = true;
        ballParamManager.Init();

        paramAnchor.SetActive(false);

        paramAnchor.transform.localPosition = new Vector3(-200, 350, -10);

        color.transform.localScale = new Vector3(0, 0, 1);
        color.transform.localPosition = new Vector3(250, 120, -250);

        iTween.Stop(title, "scale");
        title.transform.SetLocalScale(0, 0);

        //ボタンを非表示に再更新
        titleBt.transform.SetLocalScale(0, 0);
        retryBt.transform.SetLocalScale(0, 0);
        retryFivePlayBt.transform.SetLocalScale(0, 0);
        LineBt.transform.SetLocalScale(0, 0);
        TwitterBt.transform.SetLocalScale(0, 0);
        CameraBt.transform.SetLocalScale(0, 0);


        // One thumbnail per anchor, reading pull i from the scene's result arrays.
        for (int i = 0; i < bowsAndArrowsAnchor.Length; i++)
        {
            CreateGetItem(i, sceneGacha.GetDataNo[i], sceneGacha.GetDataColor[i]);
        }

        yield return new WaitForSeconds(0.1f);

        iTween.ScaleTo(title, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
        yield return new WaitForSeconds(0.25f);
        sceneGacha.menu.Show();
        iTween.ScaleTo(title, iTween.Hash("x", 1, "y", 1, "time", 1f, "islocal", true, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));

        yield return new WaitForSeconds(0.5f);

        //ボタンを表示
        iTween.ScaleTo(titleBt, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(retryBt, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(retryFivePlayBt, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);

        // Presses unlock after about 1.35 s (0.1 + 0.25 + 0.5 + 0.5).
        waitFlg = false;
    }
    #endregion

    #region ガチャ○件目の弓矢生成処理
    /// <summary>
    /// Spawns a model only when slot 0 is empty; it always reapplies rotation and offset from the
    /// ball data. selectOffset is scaled by 0.007, so an offset of (100, 0, 0) gives local x 0.7.
    /// rootOperation is zeroed and grows to 0.005 over 0.2 s so the model pops in.
    /// </summary>
    public void CreateGetItem(int dataNo, GameSaveData.RACKET_COLOR_TYPE dataColor)
    {
        if (bowAndArrowObj[0] == null)
        {
            bowAndArrowObj[0] = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<GameObject>
                (dataNo, dataColor, rootOperation.position, Quaternion.identity);
            bowAndArrowObj[0].transform.parent = rootOperation;

            bowAndArrowObj[0].transform.localScale = GameDataParams.GetBallData(dataNo).selectScale;
        }

        bowAndArrowObj[0].transform.eulerAngles = GameDataParams.GetBallData(dataNo).eulerAngles;
        bowAndArrowObj[0].transform.localPosition = GameDataParams.GetBallData(dataNo).selectOffset * 0.007f;

        rootOperation.localScale = Vector3.zero;
        iTween.ScaleTo(rootOperation.gameObject, iTween.Hash("x", 0.005f, "y", 0.005f, "z", 0.005f, "time", 0.2f, "easetype", iTween.EaseType.linear));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT);
    }

    public void CreateGetItem(int index, int dataNo, GameSaveData.RACKET_COLOR_TYPE dataColor)
    {
        // The 3D model is parented to the anchor but deactivated. The grid shows a thumbnail
        // instead, and ShowDetailDialog uses this hidden model's position as the spawn point.
        bowAndArrowObj[index] = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<GameObject>
                (dataNo, dataColor, bowsAndArrowsAnchor[index].transform.position, Quaternion.identity);
        bowAndArrowObj[index].transform.parent = bowsAndArrowsAnchor[index].transform;
        bowAndArrowObj[index].SetActive(false);

        // Removes the thumbnail left from an earlier pull. Destroy is deferred to the end of the
        // frame, so the enumeration is unaffected, and the new sprite is created after the loop.
        foreach (Transform child in bowsAndArrowsAnchor[index].transform)
        {
            if (child.name == "BowAndArrow")
                Destroy(child.gameObject);
        }

        GameObject obj = new GameObject("BowAndArrow");
        obj.AddComponent<SpriteRenderer>();

        Sprite sp = SingletonCustom<BowAndArrowListManager>.Instance.GetThumbnailSprite(dataNo);
        obj.GetComponent<SpriteRenderer>().sprite = sp;
        obj.transform.parent = bowsAndArrowsAnchor[index].transform;
        obj.transform.localScale = new Vector3(100, 100, 100);
        obj.transform.localPosition = new Vector3(0, 0, -1);

        // The color marker appears for any color other than COLOR_0.
        bowsColorObj[index].SetActive((dataColor != GameSaveData.RACKET_COLOR_TYPE.COLOR_0));

        // The anchor grows from zero to full size over 0.2 s.
        bowsAndArrowsAnchor[index].transform.localScale = Vector3.zero;

        iTween.ScaleTo(bowsAndArrowsAnchor[index], iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f, "easetype", iTween.EaseType.linear));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT);
    }
    #endregion

    /// <summary>
    /// The pull index comes from the last character of the anchor's name, so "...3" gives index 2.
    /// Anchor names must end in a digit from 1 to 5.
    /// </summary>
    public void ClickBowAndArrowDetail(GameObject anchor)
    {
        if (isClickDetailButton)
            return;

        isClickDetailButton = true;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);


        if (detailRotObj != null)
        {
            Destroy(detailRotObj);
            detailRotObj = null;
        }

        // Covers the other thumbnails while the dialog is open.
        buttonHide.SetActive(true);

        string indexStr = anchor.name.Substring(anchor.name.Length - 1);
        int index = int.Parse(indexStr) - 1;

        StartCoroutine(ShowDetailDialog(index));
    }

    /// <summary>
    /// The dialog scales in over 0.05 s, and then the close button follows. The rotation anchor is
    /// reset to identity so an earlier drag does not carry over. The model spawns at the hidden
    /// grid model's position, is re-parented and then centered at local zero.
    /// </summary>
    IEnumerator ShowDetailDialog(int index)
    {
        detailDialogCloseButton.transform.localScale = new Vector3(0, 0, 1);

        iTween.ScaleTo(detailDialogAnchor, iTween.Hash("x", 1, "y", 1, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));

        yield return new WaitForSeconds(0.05f);
        iTween.ScaleTo(detailDialogCloseButton, iTween.Hash("x", 1, "y", 1, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));
        detailBowAndArrowAnchor.transform.localRotation = new Quaternion(0, 0, 0, 1);

        detailRotObj = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<GameObject>
            (sceneGacha.GetDataNo[index], sceneGacha.GetDataColor[index], bowAndArrowObj[index].transform.position, Quaternion.identity);
        detailRotObj.transform.parent = detailBowAndArrowAnchor.transform;
        detailRotObj.transform.localScale = GameDataParams.GetBallData(sceneGacha.GetDataNo[index]).selectScale;
        detailRotObj.transform.localRotation = Quaternion.Euler(0, 180, 65);
        detailRotObj.transform.localPosition = Vector3.zero;
        detailRotObj.SetActive(true);

        paramAnchor.SetActive(true);
        ballParamManager.transform.localPosition = new Vector3(0, 147, -1);
        ballParamManager.AnimationRarity((int)GameDataParams.GetBallData(sceneGacha.GetDataNo[index]).rarity);
        ballParamManager.AnimationSpeed(GameDataParams.GetBallData(sceneGacha.GetDataNo[index]).speed);
        ballParamManager.AnimationControl(GameDataParams.GetBallData(sceneGacha.GetDataNo[index]).control);
        ballParamManager.SetNameText(sceneGacha.GetDataNo[index]);

        //tex_menu_rarity_0~2がはみ出ることがあるので修正
        Transform rarity = ballParamManager.transform.Find("RarityAnchor");
        if (rarity)
        {
            Vector3 _pos = rarity.localPosition;
            _pos.y = -190f;
            rarity.localPosition = _pos;
        }

        //色違い時ボコ素振りのパラメータを下げる
        if (sceneGacha.GetDataColor[index] != GameSaveData.RACKET_COLOR_TYPE.COLOR_0)
        {
            // The color panel scales in only for a non-default color; HideDetailDialog scales it
            // back to zero.
            iTween.ScaleTo(color, iTween.Hash("x", 1f, "y", 1f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
        }

        yield return new WaitForSeconds(0.01f);
        // Waits briefly after spawning before positioning the arrow, as _Fase0 does for the
        // single-pull model.
        detailRotObj.GetComponent<BowAndArrowScript>().ArrowPosSettingGacha();
        yield return new WaitForSeconds(0.5f);
    }

    public void ClickCloseButton()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        buttonHide.SetActive(false);

        StartCoroutine(HideDetailDialog());
    }

    /// <summary>
    /// The dialog collapses vertically to y 0 instead of being deactivated, matching how
    /// ShowDetailDialog grows it. Clearing isClickDetailButton allows the next open.
    /// </summary>
    IEnumerator HideDetailDialog()
    {
        paramAnchor.SetActive(false);
        iTween.ScaleTo(color, iTween.Hash("x", 0f, "y", 0f, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));

        detailDialogCloseButton.transform.localScale = new Vector3(0, 0, 1);

        iTween.ScaleTo(detailDialogAnchor, iTween.Hash("x", 1, "y", 0, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));

        if (detailRotObj != null)
        {
            Destroy(detailRotObj);
            detailRotObj = null;
        }

        isClickDetailButton = false;
        yield return null;
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the spin is 40 degrees per
        // second. At a 0.02 s step that is 0.8 degrees per call.
        rootOperation.Rotate(Vector3.up * 40 * Time.deltaTime);
    }

    // タイトルに戻る
    public void ClickTitle()
    {
        if (!sceneGacha.IsActive())
            return;

        // シーン遷移していたら、何もしない
        if (waitFlg)
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // タイトルに戻る
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
    }

    //リトライ
    public void ClickRetry()
    {
        if (!sceneGacha.IsActive())
            return;

        // シーン遷移していたら、何もしない
        if (waitFlg)
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // The check and the deduction keep the total from going negative. For example, with a cost
        // of 100 and 100 held the retry runs and leaves 0, while 99 held opens the points-short
        // dialog. ToRetry gets true here and false in ClickRetryFivePlay.
        if (sceneGacha.PLAY_POINT <= GameSaveData.GetHavePoint())
        {
            sceneGacha.ToRetry(true);
            GameSaveData.ReduceHavePoint(sceneGacha.PLAY_POINT, true);
        }
        else
        {
            sceneGacha.menu.PlayPointNone();
        }
    }

    //5回再ガチャ
    public void ClickRetryFivePlay()
    {
        if (!sceneGacha.IsActive())
            return;

        // シーン遷移していたら、何もしない
        if (waitFlg)
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Same check as ClickRetry, but using the five-pull cost.
        if (sceneGacha.FIVE_PLAY_POINT <= GameSaveData.GetHavePoint())
        {
            sceneGacha.ToRetry(false);
            GameSaveData.ReduceHavePoint(sceneGacha.FIVE_PLAY_POINT, true);
        }
        else
        {
            sceneGacha.menu.PlayPointNone();
        }
    }

    //Lineボタン
    public void ClickLine()
    {
        if (!sceneGacha.IsActive())
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickTwitter()
    {
        if (!sceneGacha.IsActive())
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickCamera()
    {
        if (!sceneGacha.IsActive())
            return;

        // Takes the screenshot before playing the button sound.
        sceneGacha.ScreenShot();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
