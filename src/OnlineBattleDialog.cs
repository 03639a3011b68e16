/*
 * Shows the online result pop-up for a win, a loss, a draw or games played while away. Show picks
 * an Init method that awards points through GameSaveData and fills the labels; for live results it
 * also plays a random voice and shows a character. The frame appears at once and the matching
 * panel pops in 0.3 s later. Hide reverses this, and 0.3 s after that HideInvoke closes every
 * panel and opens the reward dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineBattleDialog : MonoBehaviour
{
	/// <summary>
	/// The cast to int indexes the dialog array, so its panels must be in this order.
	/// </summary>
	public enum DIALOG_TYPE
	{
		BATTLE_WIN,
		BATTLE_LOSE,
		BATTLE_DRAW,
		BATTLE_LEFT,
	}

	[SerializeField]
	private Scene_Online sceneOnline;
	[SerializeField]
	private GameObject[] dialog;
	[SerializeField]
	private Text battleLeftNum;
	[SerializeField]
	private Text battleLeftResult;
	[SerializeField]
	private Text battleLeftReward;
	[SerializeField]
	private Text battleWinResult;
	[SerializeField]
	private Text battleWinReward;
	[SerializeField]
	private Text battleLoseResult;
	[SerializeField]
	private Text battleLoseReward;
	[SerializeField]
	private Text battleDrawResult;
	[SerializeField]
	private Text battleDrawReward;
	[SerializeField]
	private GameObject Frame;
	[SerializeField]
	private OnlineRewardManager mRewardManager;
	public DIALOG_TYPE dialogType = DIALOG_TYPE.BATTLE_LEFT;

	[SerializeField]
	private Transform charaAnchor;

	// dialog用
	private const int WIN_POINT_NUM = 150;
	private const int LOSE_POINT_NUM = 50;
	private const int DRAW_POINT_NUM = 70;

	/// <summary>
	/// Per-game rewards for games counted while away, used only by InitBattleLeft.
	/// </summary>
	private const int ABSENCE_WIN_POINT = 50;
	private const int ABSENCE_LOSE_POINT = 10;
	private const int ABSENCE_DRAW_POINT = 20;

	private void Start()
	{
	}

	public void Show(DIALOG_TYPE type)
	{
		bool showFlg = true;
		dialogType = type;
		// Each Init returns whether to show. The fixed rewards are positive, so only BATTLE_LEFT
		// can return false and leave the dialog closed.
		if (dialogType == DIALOG_TYPE.BATTLE_LEFT)
		{
			showFlg = InitBattleLeft();
		}
		if (dialogType == DIALOG_TYPE.BATTLE_WIN)
		{
			showFlg = InitBattleWin();
		}
		if (dialogType == DIALOG_TYPE.BATTLE_LOSE)
		{
			showFlg = InitBattleLose();
		}
		if (dialogType == DIALOG_TYPE.BATTLE_DRAW)
		{
			showFlg = InitBattleDraw();
		}

		if (showFlg)
		{
			Frame.SetActive(true);
			Invoke("ShowInvoke", 0.3f);
		}
	}

	public void ShowFrame()
	{
		Frame.SetActive(true);
	}

	public bool IsShowDialog()
	{
		return Frame.activeSelf;
	}

	public void ShowInvoke()
	{
		// Scale is zeroed before the 0.2 s tween to 1, so the panel grows from nothing each time.
		dialog[((int)dialogType)].transform.localScale = new Vector3(0, 0, dialog[((int)dialogType)].transform.localScale.z);
		iTween.ScaleTo(dialog[((int)dialogType)], iTween.Hash(
			"x", 1,
			"y", 1,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad));
		dialog[((int)dialogType)].SetActive(true);
	}

	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();
		// A missing key reads as 0, so the review prompt shows until that key holds another value.
		if(PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT", 0) == 0)
		{
			ReviewDialog.Show();
			Debug.Log("review");
		}
	}

	public void Hide()
	{
		iTween.ScaleTo(dialog[((int)dialogType)], iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad));
		// The frame goes off at once while the panel shrinks. The character is hidden here too,
		// since each live result shows one.
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);

		SingletonCustom<CharacterManager>.Instance.Hide();
	}

	public void HideInvoke()
	{
		for (int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}

		mRewardManager.ShowRewardDialog();
	}

	public bool InitBattleLeft()
	{
		bool showFlg = true;

		// Counts games since the saved totals: saved 10/5/2 and now 13/6/2 give 3 wins, 1 loss, 0
		// draws, 4 games and 3×50 + 1×10 = 160 points. This method only reads the saved keys.
		int beforeWinNum = PlayerPrefs.GetInt("DEFINE_BEFORE_WIN", 0);
		int beforeLoseNum = PlayerPrefs.GetInt("DEFINE_BEFORE_LOSE", 0);
		int beforeDrawNum = PlayerPrefs.GetInt("DEFINE_BEFORE_DRAW", 0);

		int myWinNum = sceneOnline.myData.win;
		int myLoseNum = sceneOnline.myData.lose;
		int myDrawNum = sceneOnline.myData.draw;

		int goWin = myWinNum - beforeWinNum;
		int goLose = myLoseNum - beforeLoseNum;
		int goDraw = myDrawNum - beforeDrawNum;
		int goPlay = goWin + goLose + goDraw;

		int point = goWin * ABSENCE_WIN_POINT + goLose * ABSENCE_LOSE_POINT + goDraw * ABSENCE_DRAW_POINT;
		// No new games, or counts below the saved ones, can give 0 or less. Then nothing is added
		// and Show stays closed, though the labels are still written.
		if (point <= 0)
		{
			showFlg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("いないとき獲得ポイント " + point);
		}

		string leftNum = "<color=#FF8282FF>" + goPlay + "人</color>" + "と対戦して" + "\n";
		// Draws count toward the games and the points but are not shown in this line.
		string leftResult = "" + goWin + "勝" + goLose + "敗";
		string leftReward = "<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF>を</color></size>";
		battleLeftNum.text = leftNum;
		battleLeftResult.text = leftResult;
		battleLeftReward.text = leftReward;

		AchieveEraser(goWin);
		return showFlg;
	}

	public bool InitBattleWin()
	{
		bool showFlg = true;

		int win = sceneOnline.myData.win;
		int lose = sceneOnline.myData.lose;
		int draw = sceneOnline.myData.draw;

		int point = WIN_POINT_NUM;
		// With the constant 150 this branch is never taken; the same holds for the loss and draw
		// rewards.
		if (point <= 0)
		{
			showFlg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("勝利獲得ポイント " + point);
		}

		// The record line shows total wins and losses; draws are left out.
		string result = "戦績 " + win + "勝" + lose + "敗";
		string reward = "<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF>を</color></size>";
		battleWinResult.text = result;
		battleWinReward.text = reward;

		AchieveEraser(1);

		//楓ちゃんボイス再生
		int winVoiceNum = Random.Range(0,3);
		// Random.Range with ints excludes the upper bound, so values 0 to 2 pick one of three
		// clips, and 0 uses this default.
		AudioManager.VOICE_GIRL_INDEX voiceWin = AudioManager.VOICE_GIRL_INDEX.ONLINE_WIN_0;
		switch (winVoiceNum)
		{
			case 1:
				voiceWin = AudioManager.VOICE_GIRL_INDEX.ONLINE_WIN_1;
				break;
			case 2:
				voiceWin = AudioManager.VOICE_GIRL_INDEX.ONLINE_WIN_2;
				break;
			default:
				break;
		}
		SingletonCustom<AudioManager>.Instance.VoicePlay(voiceWin);

		// The face is SP_1 for a win, SP_3 for a loss and SP_2 for a draw; Hide removes the
		// character.
		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.position, CharacterManager.FaceType.SP_1);
		return showFlg;
	}

	public bool InitBattleLose()
	{
		bool showFlg = true;

		int win = sceneOnline.myData.win;
		int lose = sceneOnline.myData.lose;
		int draw = sceneOnline.myData.draw;

		int point = LOSE_POINT_NUM;
		if (point <= 0)
		{
			showFlg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("負け獲得ポイント " + point);
		}

		string result = "戦績 " + win + "勝" + lose + "敗";
		string reward = "<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF>を</color></size>";
		battleLoseResult.text = result;
		battleLoseReward.text = reward;

		//楓ちゃんボイス再生
		int winVoiceNum = Random.Range(0,4);
		AudioManager.VOICE_GIRL_INDEX voiceLose = AudioManager.VOICE_GIRL_INDEX.ONLINE_LOSE_0;
		// Here the range is 0 to 3, one value per loss clip.
		switch (winVoiceNum)
		{
			case 1:
				voiceLose = AudioManager.VOICE_GIRL_INDEX.ONLINE_LOSE_1;
				break;
			case 2:
				voiceLose = AudioManager.VOICE_GIRL_INDEX.ONLINE_LOSE_2;
				break;
			case 3:
				voiceLose = AudioManager.VOICE_GIRL_INDEX.ONLINE_LOSE_3;
				break;
			default:
				break;
		}
		SingletonCustom<AudioManager>.Instance.VoicePlay(voiceLose);

		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.position, CharacterManager.FaceType.SP_3);
		return showFlg;
	}

	public bool InitBattleDraw()
	{
		bool showFlg = true;

		int win = sceneOnline.myData.win;
		int lose = sceneOnline.myData.lose;
		int draw = sceneOnline.myData.draw;

		int point = DRAW_POINT_NUM;
		if (point <= 0)
		{
			showFlg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("引き分け獲得ポイント " + point);
		}

		string result = "戦績 " + win + "勝" + lose + "敗";
		string reward = "<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF>を</color></size>";
		battleDrawResult.text = result;
		battleDrawReward.text = reward;

		//楓ちゃんボイス再生
		int winVoiceNum = Random.Range(0,3);
		AudioManager.VOICE_GIRL_INDEX voiceDraw = AudioManager.VOICE_GIRL_INDEX.ONLINE_DRAW_0;
		switch (winVoiceNum)
		{
			case 1:
				voiceDraw = AudioManager.VOICE_GIRL_INDEX.ONLINE_DRAW_1;
				break;
			case 2:
				voiceDraw = AudioManager.VOICE_GIRL_INDEX.ONLINE_DRAW_2;
				break;
			default:
				break;
		}
		SingletonCustom<AudioManager>.Instance.VoicePlay(voiceDraw);

		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.position, CharacterManager.FaceType.SP_2);
		return showFlg;
	}

	/// <summary>
	/// Receives the win count of each result; its body is empty.
	/// </summary>
	private void AchieveEraser(int win)
	{
	}
}
