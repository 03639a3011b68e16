/*
 * Displays one player's profile card in an online match: title, name, gender, age, favourite
 * subject, club, region, win/loss/draw record and an optional tactics label, plus a thumbnail of
 * the chosen pen with a colour marker. Most setters store the raw value and write the label at
 * once. The gender, subject, club, region and tactics setters replace any index past their list
 * with 0. Commit redraws the thumbnail and, 0.1 seconds later through Invoke, rewrites every label
 * from the stored fields. SetBattle has to run before SetAchieve because the fallback title
 * depends on the stored win count.
 */
using UnityEngine;

public class OnlineUser : MonoBehaviour {
	#region game_object

	// 称号TextMesh
	[SerializeField] private TextMesh textAchieve = null;

	// 名前TextMesh
	[SerializeField] private TextMesh textName = null;

	// 性別TextMesh
	[SerializeField] private TextMesh textGender = null;

	// 年齢TextMesh
	[SerializeField] private TextMesh textAge = null;

	// 得意科目TextMesh
	[SerializeField] private TextMesh textSubject = null;

	// 得意部活TextMesh
	[SerializeField] private TextMesh textClub = null;

	// 地方TextMesh
	[SerializeField] private TextMesh textAddress = null;

	// 戦績TextMesh
	[SerializeField] private TextMesh textBattle = null;

	// 作戦TextMesh
	[SerializeField] private TextMesh textTactics = null;

	#endregion

	#region=========変数==============

	// 親変数
	private string achieve;// 称号
	private string name;// 名前
	/// <summary>
	/// pen and penColor are set only by SetClubPen. Commit reads them to draw the thumbnail, and a
	/// colour of 0 hides the colour marker.
	/// </summary>
	private int pen;// ボール
	private int penColor;// ボール色
	private int gender;// 性別
	private int age;// 年齢
	private int subject;// 得意科目
	private int club;// 得意部活
	private int address;// 地方
	private int win;// 勝利数
	private int lose;// 敗北数
	private int draw;// 引き分け数
	private int tactics;// 作戦
	private GameObject eraserObject;// 消しゴムgameObject

	#endregion

	// 参照
	[SerializeField] private Scene_Online sceneOnline = null;

	// ペン一覧生成マネージャー
	[SerializeField] private BowAndArrowListManager ballListManager = null;

	// 選択中のペンの親
	[SerializeField] private Transform selectPenAnchor = null;

	// 選択中のペンサムネイル
	[SerializeField] private SpriteRenderer selectThumbnail = null;

	// 選択中のペンサムネイルのカラーアイコン
	[SerializeField] private GameObject selectThumbnailColor;


	// 対象プレイヤーの消しゴムのオブジェクト
	private GameObject[] selectRacketObj = new GameObject[GameDataParams.GetBallNum()];

    public GameObject frame;

	// リワードエフェクト
	private GameObject onlineRewardEffect;

	//--------------------------------------------------------------------------
	/// 自分、相手判定
	[SerializeField] private bool myFlg = true;

	void Start() {
		// Start blanks every label, so text written by setters before Start is cleared. The stored
		// fields keep their values for Commit.
		Init();
	}

	//--------------------------------------------------------------------------
	/// 準備
	private void Init() {
		textAchieve.text = string.Empty;
		textName.text = string.Empty;
		textGender.text = string.Empty;
		textAge.text = string.Empty;
		textSubject.text = string.Empty;
		textClub.text = string.Empty;
		textAddress.text = string.Empty;
		textBattle.text = string.Empty;

		// The tactics label is optional. It is written only when assigned, here as well as in
		// SetTactics and CommitInvoke.
		if (textTactics != null) {
			textTactics.text = string.Empty;
		}
	}

	//--------------------------------------------------------------------------
	/// ステータスを反映する
	public void Commit() {

		// 選択中のボールの描画
		SetSelectThumbnailSprite(pen);

		// 実行タイミングずらさんと値がスキップされることがある1
		Invoke("CommitInvoke", 0.1f);
	}

	// 実行タイミングずらさんと値がスキップされることがある2
	private void CommitInvoke() {
		// Indexes the lists directly, relying on the setters having already limited the indices.
		textAchieve.text = achieve;
		textName.text = name;
		textGender.text = OnlineUserData.GenderList[gender];
		textAge.text = age + "才";
		textSubject.text = OnlineUserData.SubjectList[subject];
		textClub.text = OnlineUserData.ClubList[club];
		textAddress.text = OnlineUserData.AddressList[address];
		// The record shows wins and losses, then a line break, then draws. For example, 12, 3, 1
		// gives 12勝3敗 followed by 1引き分け.
		textBattle.text = win + "勝" + lose + "敗" + System.Environment.NewLine +  draw + "引き分け";

		if (textTactics != null) {
			textTactics.text = OnlineUserData.TacticsList[tactics];
		}

		int scalingBase = 0;
		if(achieve.Length > name.Length) scalingBase = achieve.Length;
		else scalingBase = name.Length;
	}

	//--------------------------------------------------------------------------
	/// 称号設定
	public void SetAchieve(int _achieve1, int _achieve2, int _achieveLink) {

		// 配列エラーの場合
        if (OnlineUserData.AchiveList.GetLength(0) <= _achieve1)
		{
			// If either title index or the link index is out of range, the title falls back to the
			// win-based default, with the second part and the link set to 0.
			_achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(win);
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if (OnlineUserData.AchiveList.GetLength(0) <= _achieve2)
		{
			_achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(win);
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if (OnlineUserData.AchiveLinkList.Length <= _achieveLink)
		{
			_achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(win);
			_achieve2 = 0;
			_achieveLink = 0;
		}

		// 称号未設定の場合
		if (_achieve1 == 0 && _achieve2 == 0)
		{
			// Both parts being 0 counts as no title set and also falls back to the win-based
			// default.
			_achieve1 = OnlineUserData.CheckDefaultAchieveWinNum(win);
			_achieve2 = 0;
			_achieveLink = 0;
		}

		// 漢字の称号を文字に変換して反映。リンクは「no」で省略
		achieve = OnlineUserData.AchiveList[_achieve1, 0] + OnlineUserData.AchiveLinkList[_achieveLink] + OnlineUserData.AchiveList[_achieve2, 0];
		// The title joins column 0 of the first part, the link text and column 0 of the second
		// part. For example, 3, 5 and link 1 join AchiveList[3,0], AchiveLinkList[1] and
		// AchiveList[5,0].
		textAchieve.text = achieve;
	}

	//--------------------------------------------------------------------------
	/// 名前設定
	public void SetName(string _name) {
		name = _name;
		textName.text = this.name;
	}

	//--------------------------------------------------------------------------
	/// ペン設定
	public void SetClubPen(int _pen, int _color) {

		// ペンの番号と色を保持
		pen = _pen;
		// These values are only stored here; nothing is drawn until Commit.
		penColor = _color;
	}

	//--------------------------------------------------------------------------
	/// 性別設定
	public void SetGender(int _gender) {
		gender = _gender;

		// 配列エラーの場合
		if (OnlineUserData.GenderList.Length <= gender) {
			// Any index equal to or beyond the list length falls back to entry 0.
			gender = 0;
		}

		textGender.text = OnlineUserData.GenderList[gender];
	}

	//--------------------------------------------------------------------------
	/// 年齢設定
	public void SetAge(int _age) {
		// For example, 15 is shown as 15才.
		age = _age;
		textAge.text = age + "才";
	}

	//--------------------------------------------------------------------------
	/// 得意教科設定
	public void SetSubject(int _subject) {
		subject = _subject;
		if (OnlineUserData.SubjectList.Length <= subject) {
			subject = 0;
		}

		textSubject.text = OnlineUserData.SubjectList[subject];
	}

	//--------------------------------------------------------------------------
	/// 部活ーブ設定
	public void SetClub(int _club) {
		club = _club;
		if (OnlineUserData.ClubList.Length <= club) {
			club = 0;
		}

		textClub.text = OnlineUserData.ClubList[club];
	}

	//--------------------------------------------------------------------------
	/// 地方設定
	public void SetAddrress(int _address) {
		address = _address;
		if (OnlineUserData.AddressList.Length <= address) {
			address = 0;
		}

		textAddress.text = OnlineUserData.AddressList[address];
	}

	//--------------------------------------------------------------------------
	/// 戦績設定
	public void SetBattle(int _win, int _lose, int _draw) {
		win = _win;
		lose = _lose;
		draw = _draw;

		textBattle.text = win + "勝" + lose + "敗" + System.Environment.NewLine +draw + "引き分け";
	}

	//--------------------------------------------------------------------------
	/// 作戦設定
	public void SetTactics(int _tactics) {
		tactics = _tactics;
		if (OnlineUserData.TacticsList.Length <= tactics) {
			tactics = 0;
		}

		if (textTactics != null) {
			textTactics.text = OnlineUserData.TacticsList[tactics];
		}
	}

	//--------------------------------------------------------------------------
	/// ペンを生成
	private void CreateSelectRacket(int _no) {

		// ペンが未選択の場合
		if (selectRacketObj[_no] == null) {

			// ペンを生成
			selectRacketObj[_no] = ballListManager.InstantiateObj<GameObject>(_no, (GameSaveData.RACKET_COLOR_TYPE)penColor, selectPenAnchor.position, Quaternion.identity, null);
			// Each pen number gets at most one cached instance, created under the anchor the first
			// time it is requested and reused afterwards. It keeps the penColor that was set when
			// it was created.
			selectRacketObj[_no].transform.parent = selectPenAnchor;
			// Scale is the pen's select scale times 0.65. The button offset is stretched 1.6 times
			// in x and y, and z is forced to 0, so an offset of (10, -5, 3) ends up at (16, -8,
			// 0).
			selectRacketObj[_no].transform.localScale = GameDataParams.GetBallData(_no).selectScale * 0.65f;
			selectRacketObj[_no].transform.eulerAngles = GameDataParams.GetBallData(_no).eulerAngles;
			selectRacketObj[_no].transform.localPosition = GameDataParams.GetBallData(_no).buttonOffset;
			selectRacketObj[_no].transform.SetLocalPositionX(selectRacketObj[_no].transform.localPosition.x * 1.6f);
			selectRacketObj[_no].transform.SetLocalPositionY(selectRacketObj[_no].transform.localPosition.y * 1.6f);
			selectRacketObj[_no].transform.SetLocalPositionZ(0f);

			// コライダーを無効化
			selectRacketObj[_no].GetComponent<BowAndArrowScript>().ArrowCollider.enabled = false;
		}

		// 保持しているペンの表示
		for (int i = 0; i < selectRacketObj.Length; i++) {
			if (selectRacketObj[i] != null) {
				// Only the requested pen stays active; every other cached pen is hidden.
				selectRacketObj[i].SetActive(i == _no);
			}
		}
	}

	//--------------------------------------------------------------------------
	/// 選択中のペンのサムネイルスプライト描画
	private void SetSelectThumbnailSprite(int _no) {

		// 選択中のペンのサムネイルスプライト描画
		selectThumbnail.sprite = ballListManager.GetThumbnailSprite(_no);
		// Fixed position and size for the profile card. SetVSLocalData moves and enlarges the
		// thumbnail, and the next Commit puts it back.
		selectThumbnail.transform.localPosition = new Vector3(-235f, -35f, -300f);
		selectThumbnail.transform.localScale = new Vector3(112f, 112f, 1f);

		// ボール色をチェックしてカラーアイコンの表示を行う
		if(penColor == 0)
		{
			// Any non-zero colour shows the marker.
			selectThumbnailColor.SetActive(false);
		}
		else
		{
			selectThumbnailColor.SetActive(true);
		}

		selectThumbnailColor.transform.localPosition = new Vector3(-320f, 72f, -66f);
	}

	/// 対戦前のターンアニメーション用
	/// 選択中のペンのサムネイルスプライト描画
	public void SetVSLocalData()
	{
		// Moves the thumbnail up 40 units and grows it from 112 to 130. The marker also moves, but
		// its visibility stays as the last Commit set it.
		selectThumbnail.transform.localPosition = new Vector3(-235f, 5f, -300f);
		selectThumbnail.transform.localScale = new Vector3(130f, 130f, 1f);

		selectThumbnailColor.transform.localPosition = new Vector3(-300f, 128f, -66f);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// アンカー位置（ラケットアニメ管理用）
	/// </summary>
	/// <param name="_pos"></param>
	public void SetBallAnchorLocalPos(Vector3 _pos)
	{
		// Every cached pen is parented to this anchor, so they all move with it.
		selectPenAnchor.localPosition = _pos;
	}

	// -------------------------------------------------------------------------
	/// <summary>
	/// X位置（ラケットアニメ管理用）
	/// </summary>
	/// <param name="_x"></param>
	public void SetBallAnchorLocalPosX(float _x)
	{
		// Only x changes; the anchor's y and z stay as they are.
		selectPenAnchor.SetLocalPositionX(_x);
	}
}
