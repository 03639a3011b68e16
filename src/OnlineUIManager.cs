/*
 * Drives the pre-match presentation of an online match: a turn cut-in, two player name plates that
 * slide into place, a word bubble per player with a random greeting that fades out by itself, and
 * a round cut-in that pops in and out. Start looks up child sprites by name and creates two bubble
 * slots, and the other methods rely on that having run. ShowWord sets a slot's flag, timer and
 * alpha. Update counts the timer down and then lowers the alpha until the bubble is hidden.
 * roundCount is the only round state; each ShowRoundCutIn call advances it, up to 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineUIManager : MonoBehaviour {

    // 対戦前のターンアニメーションCutInオブジェクト
    [SerializeField] private GameObject turnCutInObj = null;

    // プレイヤー名表示CutInオブジェクト
    [SerializeField] private GameObject enemyNameObj = null;
    [SerializeField] private GameObject myNameObj = null;

    // 単語吹き出しオブジェクト
    [SerializeField] private GameObject wordObj = null;

    // ターンアニメーションCutInオブジェクトスプライト
    private tk2dSpriteController turnCutInSprite;

    // 単語吹き出しオブジェクトスプライト
    private GameObject[] wordSprite;

    // 対戦前のRoundCutInオブジェクト
    [SerializeField] private GameObject roundCutInObj = null;

    /// <summary>
    /// Shown only for the third round and hidden for the second.
    /// </summary>
    [SerializeField] private GameObject finalRoundObj = null;

    // 対戦前のRoundオブジェクトスプライト
    private tk2dSpriteController roundFrameSprite;
    /// <summary>
    /// These sprites are children of the round frame, so when the coroutines scale the frame, they
    /// scale with it.
    /// </summary>
    private tk2dSpriteController roundValueSprite;
    private tk2dSpriteController roundTextSprite;

    private tk2dSpriteController roundFinalSprite;

    // 各プレイヤー名表
    private TextMesh enemyNameText;
    private TextMesh enemyAchieveNameText;
    private TextMesh myNameText;
    private TextMesh myAchieveNameText;

    //--------------------------------------------------------------------------
    /// 単語吹き出し表示フラグ
    private bool[] wordFlg;

    // 単語吹き出し表示時間
    private float[] wordIntervalTime;
    /// <summary>
    /// Seconds a bubble stays fully opaque before it starts to fade.
    /// </summary>
    private const float WORD_INTERVAL_TIME = 1.0f;

    // 単語吹き出し透明度
    private float[] wordAlpha;
    /// <summary>
    /// Alpha falls by this much per second, so a fade from 1 to 0 takes 0.2 seconds.
    /// </summary>
    private const float WORD_ALPHA_SPEED = 5.0f;

    //--------------------------------------------------------------------------
    /// ラウンド表示
    private int roundCount = 1;

    //--------------------------------------------------------------------------
    /// 単語情報
    public static WORD_DATA[] WordData = new[] {
		new WORD_DATA("よろしく！","Hi"),
		new WORD_DATA("勝負！","Hi"),
		new WORD_DATA("ハロー！","Hi"),
		new WORD_DATA("わくわく","Hi"),
		new WORD_DATA("おはよう！","Hi"),
		new WORD_DATA("勝負だぁ！","Hi"),
		new WORD_DATA("おはー！","Hi"),
		new WORD_DATA("(^v^)/","Hi"),
		new WORD_DATA("こんにちは！","Hello!"),
		new WORD_DATA("負けないぞ！","Hello!"),
		new WORD_DATA("お手柔らかに！","Hello!"),
		new WORD_DATA("勝てるかな？","Hello!"),
		new WORD_DATA("絶対勝つ！","Hello!"),
		new WORD_DATA("連戦連勝中！","Hello!"),
	};

    // 構造体
    public struct WORD_DATA
    {
        /// <summary>
        /// ShowWord picks one of these two texts depending on the language setting.
        /// </summary>
        public string word_jp;
        public string word_en;

        //コンストラクタ
        public WORD_DATA(string _wordJP, string _wordEN)
        {
            word_jp = _wordJP;
            word_en = _wordEN;
        }
    }

    // Use this for initialization
    void Start () {

        // CutInの初期化
        turnCutInSprite = turnCutInObj.transform.Find("CutIn").GetComponent<tk2dSpriteController>();

        // 単語吹き出しの初期化
        wordSprite = new GameObject[2];

        // The flag, timer and alpha arrays take their size from the bubble array, so index i in
        // each of them refers to bubble i.
        wordFlg = new bool[wordSprite.Length];
        wordIntervalTime = new float[wordSprite.Length];
        wordAlpha = new float[wordSprite.Length];

        for (int i = 0; i < wordSprite.Length; i++) {
            // Bubbles are found by child name, WordBubble_0 and WordBubble_1. These indices are
            // the player numbers that ShowWord takes.
            wordSprite[i] = wordObj.transform.Find("WordBubble_" + i).gameObject;
        }

        // 対戦前のRoundの初期化
        roundFrameSprite = roundCutInObj.transform.Find("RoundFrame").GetComponent<tk2dSpriteController>();
        // These three sprites are looked up under the frame, not under the cut-in root.
        roundValueSprite = roundFrameSprite.transform.Find("RoundValue").GetComponent<tk2dSpriteController>();
        roundTextSprite = roundFrameSprite.transform.Find("RoundText").GetComponent<tk2dSpriteController>();
        roundFinalSprite = roundFrameSprite.transform.Find("RoundFinal").GetComponent<tk2dSpriteController>();
    }

    void Update() {

        // A slot whose flag is off is skipped completely, so its colours stay as they were last
        // set.
        for (int i = 0; i < wordSprite.Length; i++) {
            if (wordFlg[i]) {
                wordIntervalTime[i] -= Time.deltaTime;
                // The fade begins only after the 1-second hold has run out. From then on alpha
                // drops by 5 per second of frame time.
                if (wordIntervalTime[i] < 0.0f) {
                    wordAlpha[i] -= Time.deltaTime * WORD_ALPHA_SPEED;
                    if (wordAlpha[i] < 0.0f) {
                        // Once alpha goes below zero the slot is cleared and hidden. The colour
                        // lines below still run once in this frame.
                        wordFlg[i] = false;
                        wordSprite[i].SetActive(false);
                    }
                }
                wordSprite[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, wordAlpha[i]);
                foreach (Transform transform in wordSprite[i].transform) {
                    // Every child of a bubble is expected to have a TextMesh. The text is drawn
                    // black with the same alpha as the white bubble.
                    transform.gameObject.GetComponent<TextMesh>().color = new Color(0, 0, 0, wordAlpha[i]);
                }
            }
        }
    }

    // 対戦前のターンCutIn表示/非表示
    public void SetActiveTurnCutIn(bool _value, int _playerNo = 0) {
        if (_value) {
            // The texture name is built from the player number; for example, player 1 gives
            // turn_cutin_1.
            turnCutInSprite.TextureName = "turn_cutin_" + _playerNo;
            turnCutInObj.SetActive(true);
        }
        else {
            turnCutInObj.SetActive(false);
        }
    }

    // 対戦前のターンCutIn透明度を設定
    public void SetTurnCutInAlpha(float _alpha) {
        turnCutInSprite.ColorA = _alpha;
    }

    // プレイヤー名表示/非表示
    public void SetActivePlayerName(bool _value) {
        if (_value) {
            // プレイヤー名の初期化
            enemyNameText = enemyNameObj.transform.Find("RivalName").GetComponent<TextMesh>();
            enemyAchieveNameText = enemyNameObj.transform.Find("Achieve").GetComponent<TextMesh>();
            myNameText = myNameObj.transform.Find("MyName").GetComponent<TextMesh>();
            myAchieveNameText = myNameObj.transform.Find("Achieve").GetComponent<TextMesh>();

            // プレイヤー名の取得
            string enemyName = PlayerPrefs.GetString("PREF_RIVAL_NAME");
            string enemyAchieveName = PlayerPrefs.GetString("PREF_RIVAL_ACHIEVE");
            string myName = PlayerPrefs.GetString("PREF_MY_NAME");
            string myAchieveName = PlayerPrefs.GetString("PREF_MY_ACHIEVE");

            // プレイヤー名の入力
            enemyNameText.text = enemyName;
            enemyAchieveNameText.text = enemyAchieveName;
            enemyNameObj.SetActive(true);

            myNameText.text = myName;
            myAchieveNameText.text = myAchieveName;
            myNameObj.SetActive(true);
            
            // 文字が被らないように位置調整
            int baseLength = 7;
            // The rival plate's target x starts at 260 and moves left by 260/7, about 37.14, per
            // character. A 5-character name gives 260 - 5 × 37.14 = 74.3. A name shorter than 2
            // characters keeps 260.
            float justValue = 260f / baseLength;
            if (enemyName.Length >= 2) {
                justValue = 260f - enemyName.Length * justValue;
            }
            else {
                justValue = 260f;
            }
            // The name-based value is stored in the shared CalcManager.mCalcFloat because
            // justValue is reused for the title next. Whichever text is wider then decides which
            // of the two values is used.
            CalcManager.mCalcFloat = justValue;

            baseLength = 12;
            // The title uses a base of 12 characters, so each character moves the plate left by
            // 260/12, about 21.7.
            justValue = 260f / baseLength;
            if (enemyAchieveName.Length >= 2) {
                justValue = 260f - enemyAchieveName.Length * justValue;
            }
            else {
                justValue = 260f;
            }

            // Widths are measured from font glyph data. The wider text sets the plate position.
            // The narrower text is anchored MiddleCenter and placed at the x of the wider text's
            // render-bounds centre.
            if (GetTextMeshWidth(enemyNameText) > GetTextMeshWidth(enemyAchieveNameText)) {
                justValue = CalcManager.mCalcFloat;
                enemyAchieveNameText.anchor = TextAnchor.MiddleCenter;
                enemyAchieveNameText.transform.SetPositionX(enemyNameText.GetComponent<Renderer>().bounds.center.x);
            }
            else {
                enemyNameText.anchor = TextAnchor.MiddleCenter;
                enemyNameText.transform.SetPositionX(enemyAchieveNameText.GetComponent<Renderer>().bounds.center.x);
            }

            baseLength = 7;
            // For the player's own plate the step is negative. right starts at -250/7, about
            // -35.7, so -250 - n × right rises toward zero. A 5-character name gives -250 + 178.6
            // = -71.4.
            float right = -250F / baseLength;
            if (myName.Length >= 2) {
                right = -250F - myName.Length * right;
            }
            else {
                right = -250f;
            }
            // The name value is stored in the shared CalcManager.mCalcFloat in the same way, and
            // the width comparison below chooses between it and the title value.
            CalcManager.mCalcFloat = right;

            baseLength = 12;
            right = -250F / baseLength;
            if (myAchieveName.Length >= 2) {
                right = -250F - myAchieveName.Length * right;
            }
            else {
                right = -250f;
            }

            // This is the same width comparison as for the rival plate, applied to the player's
            // own name and title.
            if (GetTextMeshWidth(myNameText) > GetTextMeshWidth(myAchieveNameText)) {
                right = CalcManager.mCalcFloat;
                myAchieveNameText.anchor = TextAnchor.MiddleCenter;
                myAchieveNameText.transform.SetPositionX(myNameText.GetComponent<Renderer>().bounds.center.x);
            }
            else {
                myNameText.anchor = TextAnchor.MiddleCenter;
                myNameText.transform.SetPositionX(myAchieveNameText.GetComponent<Renderer>().bounds.center.x);
            }
            // The rival x is clamped to 0..260. For example, 74.3 passes unchanged, while a
            // 9-character name's -74.3 becomes 0.
            justValue = justValue > 260F ? 260F : justValue;
            justValue = justValue < 0F ? 0F : justValue;
            // Both plates slide to their clamped x in local space over 1.5 seconds.
            iTween.MoveTo(enemyNameObj, iTween.Hash(iTween.PARAM_LIST.X, justValue, iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.IS_LOCAL, true));

            // The own x is clamped to -250..-20. For example, a 7-character name gives -250 + 250
            // = 0, which becomes -20.
            right = right < -250F ? -250F : right;
            right = right > -20F ? -20F : right;
            iTween.MoveTo(myNameObj, iTween.Hash(iTween.PARAM_LIST.X, right, iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.IS_LOCAL, true));
        }
        else {
            enemyNameObj.SetActive(false);
            myNameObj.SetActive(false);
        }
    }

    /// <summary>
    /// Adds up the glyph widths of the characters the font can report and skips any it cannot. The
    /// sum is scaled by characterSize, a factor of 0.1 and the world x scale, so the two texts of a
    /// plate can be compared.
    /// </summary>
    public static float GetTextMeshWidth(TextMesh mesh) {
        float width = 0;
        char ch;
        string text = mesh.text;

        for (int i = 0, len = text.Length; i < len; ++i) {
            ch = text[i];
            CharacterInfo chInfo;
            if (mesh.font.GetCharacterInfo(ch, out chInfo)) {
                width += chInfo.width;
            }
        }
        return width * mesh.characterSize * 0.1f * mesh.transform.lossyScale.x;
    }

    // 単語吹き出し表示
    public void ShowWord(int _playerNo) {
        // _playerNo must be 0 or 1, the two slots created in Start.
        wordFlg[_playerNo] = true;
        wordIntervalTime[_playerNo] = WORD_INTERVAL_TIME;
        wordSprite[_playerNo].SetActive(true);
        wordAlpha[_playerNo] = 1.0f;
        foreach (Transform transform in wordSprite[_playerNo].transform) {
            // Each child text gets its own random pick. Random.Range with int bounds excludes the
            // upper bound, so the pick is 0..13 for the 14 entries.
            CalcManager.mCalcInt = Random.Range(0, WordData.Length);
            // The English text is used only when Define.IsEnglishLanguage returns true; otherwise
            // the Japanese text is used.
            if (!Define.IsEnglishLanguage()) {
                transform.GetComponent<TextMesh>().text = WordData[CalcManager.mCalcInt].word_jp;
            }
            else {
                transform.GetComponent<TextMesh>().text = WordData[CalcManager.mCalcInt].word_en;
            }
        }
        // Y scale is reset to 0 and then grown to 1 over 0.5 seconds with an overshooting ease, so
        // each call restarts the pop-in.
        wordSprite[_playerNo].transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        iTween.ScaleTo(wordSprite[_playerNo].gameObject, iTween.Hash("y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
    }

    // 単語吹き出し非表示
    public void HideWord() {
        // Both bubbles are hidden at once and their flags cleared, so Update stops fading them.
        for (int i = 0; i < wordSprite.Length; i++) {
            wordFlg[i] = false;
            wordSprite[i].SetActive(false);
        }
    }
    
    // 対戦前のRoundCutIn表示
    public void ShowRoundCutIn(bool _startFlg) {

        // 毎回呼ばれないようにする
        if (roundCount != 1) {

            // 2パターンのCutIn演出に対応させる
            if (roundCount == 2) {
                // roundCount is 1 on the first call, so that call shows nothing and only advances
                // the counter. Round 2 shows the number sprite round_2 along with the round text.
                roundValueSprite.TextureName = "round_" + roundCount;
                roundValueSprite.gameObject.SetActive(true);
                roundFinalSprite.gameObject.SetActive(false);
                roundTextSprite.gameObject.SetActive(true);
                finalRoundObj.SetActive(false);
            }
            else if (roundCount == 3) {
                // Round 3 switches to the final-round sprite and the extra final-round object.
                roundValueSprite.gameObject.SetActive(false);
                roundFinalSprite.gameObject.SetActive(true);
                roundTextSprite.gameObject.SetActive(false);
                finalRoundObj.SetActive(true);
            }

            // 操作開始時に呼び出すかどうか
            if (_startFlg) {
                // The frame is centred. It pops in at once and begins shrinking 1 second later,
                // because both coroutines start together.
                roundFrameSprite.transform.localPosition = new Vector3(0f, 0f, -1f);
                StartCoroutine(ShowStartCutIn(0f));
                StartCoroutine(HideStartCutIn(1f));
            }
            else {
                roundFrameSprite.transform.localPosition = new Vector3(0f, 0f, -1f);
                StartCoroutine(ShowStartCutIn(0.0f));
                StartCoroutine(HideStartCutIn(1.0f));
            }
        }
        // The counter stops at 3, so every call after the second uses the final-round layout.
        if (roundCount < 3) { roundCount ++; }
    }

    // 対戦前のRoundCutIn表示
    IEnumerator MoveRoundCutIn0(float _waitTime) {
        // After the wait, y scale snaps to 1 and the frame slides to local x 1000 over 1.5 seconds
        // at a constant speed.
        yield return new WaitForSeconds(_waitTime);
        iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 1.0f,
            iTween.PARAM_LIST.TIME, 0.0f,
            iTween.PARAM_LIST.IS_LOCAL, true));
        iTween.MoveTo(roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.X, 1000.0f,
            iTween.PARAM_LIST.TIME, 1.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
            iTween.PARAM_LIST.IS_LOCAL, true));
    }
    
    // 操作開始時に呼ばれるRoundCutIn表示
    IEnumerator ShowStartCutIn(float _waitTime) {
        yield return new WaitForSeconds(_waitTime);
        // A zero-time tween first sets y scale to 0. A 0.3-second tween with an overshooting ease
        // then grows it back to 1.
        iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 0.0f,
            iTween.PARAM_LIST.TIME, 0.0f,
            iTween.PARAM_LIST.IS_LOCAL, true));
        iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 1.0f,
            iTween.PARAM_LIST.TIME, 0.3f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
    }

    // 操作開始時に呼ばれるRoundCutIn非表示
    IEnumerator HideStartCutIn(float _waitTime) {
        yield return new WaitForSeconds(_waitTime);
        // Shrinks y to 0 over 0.3 seconds. Because it is started together with the show coroutine,
        // it begins 1 second after the pop-in.
        iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 0.0f,
            iTween.PARAM_LIST.TIME, 0.3f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));
    }
}
