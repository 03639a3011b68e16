/*
 * Keeps each saved setting under its own PlayerPrefs key and converts between that stored int and
 * the enum, bool or number the game uses. Enums are stored as their int values and bools as 1 or
 * 0, and a key that was never written returns the default given in its getter. Per-item values
 * build their key from a prefix plus indexes, so one prefix covers every ball, stage or area.
 * Values written without _save stay pending until some later call passes a true _save.
 */
using UnityEngine;

/// <summary>
/// The player's save data. Every value lives in PlayerPrefs: getters read it, setters write it at
/// once, and a true _save also calls PlayerPrefs.Save. So nothing has to load it first.
/// </summary>
public static class GameSaveData
{
	/// <summary>ゲームモード: SINGLE, MULTI and NETWORK index Result's roots, so they come first.</summary>
	public enum MainGameMode
	{
		/// <summary>
		/// The int value of each member is what gets saved, so reordering or inserting members
		/// changes what an existing save reads back; SINGLE (0) is also the default when nothing is
		/// stored.
		/// </summary>
		SINGLE,
		MULTI,
		NETWORK,
		CHALLENGE,
		REAL_TIME,
		MINI_GAME,
		GACHA
	}

	/// <summary>弓矢のカラー</summary>
	public enum RACKET_COLOR_TYPE
	{
		/// <summary>
		/// COLOR_0 is the default colour everywhere here and the only colour counted as owned from
		/// the start; its int value becomes part of the ball and unlock keys.
		/// </summary>
		COLOR_0,
		COLOR_1
	}

	/// <summary>選択キャラ</summary>
	public enum SELECT_CHARA
	{
		/// <summary>
		/// ERICA (0) is the value returned when no character has been saved yet.
		/// </summary>
		ERICA,
		BOY
	}

	public enum ID_BALL
	{
		BALL50 = 50
	}

	private const string KEY_HAVE_POINT = "SAVE_HAVE_POINT";
	private const string KEY_GAME_MODE = "SAVE_GAME_MODE";
	private const string KEY_MEMBER_NUM = "SAVE_MEMBER_NUM";
	private const string KEY_PLAYER_NUM = "SAVE_PLAYER_NUM";
	private const string KEY_AI_STRENGTH = "SAVE_AI_STRENGTH";
	private const string KEY_AI_TACTICS = "SAVE_AI_TACTICS";
	private const string KEY_SHOT_NUM = "SAVE_SHOT_NUM";
	private const string KEY_DISTANCE_NUM = "SAVE_DISTANCE_NUM";
	/// <summary>
	/// Prefixes ending in "_" get an index appended, e.g. slot -1 reads "SAVE_BALL_NO_-1" and
	/// member 2 reads "SAVE_BALL_NO_2".
	/// </summary>
	private const string KEY_BALL_NO = "SAVE_BALL_NO_";
	private const string KEY_BALL_COLOR = "SAVE_BALL_COLOR_";
	/// <summary>
	/// The full key is prefix + ball + "_" + colour, e.g. ball 5 in COLOR_1 is
	/// "SAVE_UNLOCK_BALL_5_1".
	/// </summary>
	private const string KEY_UNLOCK_BALL = "SAVE_UNLOCK_BALL_";
	/// <summary>
	/// The full key is prefix + distance + "_" + shot number, e.g. FAR with 8 gives
	/// "SAVE_RECORD_1_8", so reads and writes must pass the shot number in the same form.
	/// </summary>
	private const string KEY_RECORD = "SAVE_RECORD_";
	private const string KEY_STAGE_NO = "SAVE_STAGE_NO";
	private const string KEY_STAGE_UNLOCK = "SAVE_STAGE_UNLOCK_";
	private const string KEY_STAGE_CLEAR_NUM = "SAVE_STAGE_CLEAR_NUM";
	private const string KEY_STAGE_OPEN_BATTLE = "SAVE_STAGE_OPEN_BATTLE";
	private const string KEY_SINGLE_AREA_POINT = "SAVE_SINGLE_AREA_POINT";
	private const string KEY_VIDEO_CONTINUE = "SAVE_VIDEO_CONTINUE";
	private const string KEY_CHALLENGE_AREA_NO = "SAVE_CHALLENGE_AREA_NO";
	private const string KEY_CHALLENGE_STAGE_NO = "SAVE_CHALLENGE_STAGE_NO";
	private const string KEY_CHALLENGE_CLEAR = "SAVE_CHALLENGE_CLEAR_";
	private const string KEY_CHALLENGE_REWARD = "SAVE_CHALLENGE_REWARD_";
	/// <summary>Same key as Scene_Title.PREF_SELECT_CHARA_NO.</summary>
	private const string KEY_SELECT_CHARA = "PREF_SELECT_CHARA_NO";

	/// <summary>Balls 0-3 are owned from the start (first colour only).</summary>
	private const int FIRST_UNLOCK_BALL_NUM = 4;

	/// <summary>
	/// The only write path in this class and the only place PlayerPrefs.Save is called, so every
	/// setter's persistence depends on its _save argument.
	/// </summary>
	private static void SetInt(string _key, int _value, bool _save)
	{
		PlayerPrefs.SetInt(_key, _value);
		if (_save)
		{
			PlayerPrefs.Save();
		}
	}

	//------------------------------------------------
	// ポイント
	//------------------------------------------------
	public static int GetHavePoint()
	{
		return PlayerPrefs.GetInt(KEY_HAVE_POINT, 0);
	}

	public static void AddHavePoint(int _point, bool _save = false)
	{
		// A read-modify-write with no bound, so a negative _point lowers the total.
		SetInt(KEY_HAVE_POINT, GetHavePoint() + _point, _save);
	}

	/// <summary>Callers check GetHavePoint() >= _point first.</summary>
	public static void ReduceHavePoint(int _point, bool _save = false)
	{
		// Nothing here stops the total from going below 0, which is why the caller's check
		// matters.
		SetInt(KEY_HAVE_POINT, GetHavePoint() - _point, _save);
	}

	//------------------------------------------------
	// モード・人数
	//------------------------------------------------
	public static MainGameMode GetSelectGameMode()
	{
		// The stored int is cast back unchecked; a value outside the enum comes back as an unnamed
		// MainGameMode.
		return (MainGameMode)PlayerPrefs.GetInt(KEY_GAME_MODE, (int)MainGameMode.SINGLE);
	}

	public static void SetSelectGameMode(MainGameMode _mode, bool _save = false)
	{
		SetInt(KEY_GAME_MODE, (int)_mode, _save);
	}

	public static bool CheckSelectGameMode(MainGameMode _mode)
	{
		return GetSelectGameMode() == _mode;
	}

	/// <summary>Members in the match, CPU included (1-4).</summary>
	public static int GetMemberNum()
	{
		// Defaults to 1, so IsSinglePlay is true on a fresh save.
		return PlayerPrefs.GetInt(KEY_MEMBER_NUM, 1);
	}

	public static void SetMemberNum(int _num, bool _save = false)
	{
		SetInt(KEY_MEMBER_NUM, _num, _save);
	}

	/// <summary>Human players. Every caller passes false; the flag selects nothing here.</summary>
	public static int GetPlayerNum(bool _flag)
	{
		return PlayerPrefs.GetInt(KEY_PLAYER_NUM, 1);
	}

	public static void SetPlayerNum(int _num, bool _save = false)
	{
		SetInt(KEY_PLAYER_NUM, _num, _save);
	}

	/// <summary>
	/// One member, whatever the mode: ball select turns such a SINGLE into MULTI, so the pick
	/// (slot -1) and the match that reads it must not depend on the mode.
	/// </summary>
	public static bool IsSinglePlay()
	{
		return GetMemberNum() == 1;
	}

	//------------------------------------------------
	// CPU・射数・距離
	//------------------------------------------------
	public static int GetAiStrength()
	{
		// Defaults to COMMON (2) when the strength was never set.
		return PlayerPrefs.GetInt(KEY_AI_STRENGTH, (int)GameDataParams.AiStrength.COMMON);
	}

	public static void SetAiStrength(int _strength, bool _save = false)
	{
		SetInt(KEY_AI_STRENGTH, _strength, _save);
	}

	public static void SetAiStrength(GameDataParams.AiStrength _strength, bool _save = false)
	{
		SetAiStrength((int)_strength, _save);
	}

	public static GameDataParams.AiTacticsType GetAiTacticsType()
	{
		return (GameDataParams.AiTacticsType)PlayerPrefs.GetInt(KEY_AI_TACTICS, (int)GameDataParams.AiTacticsType.BALANCE);
	}

	public static void SetAiTacticsType(GameDataParams.AiTacticsType _type, bool _save = false)
	{
		SetInt(KEY_AI_TACTICS, (int)_type, _save);
	}

	/// <summary>Shot index 0-2; GameDataParams.GetPlayShotNum turns it into a count.</summary>
	public static int GetPlayShotNum()
	{
		// The default index 0 maps to 2 shots through GameDataParams' table {2, 4, 8}.
		return PlayerPrefs.GetInt(KEY_SHOT_NUM, 0);
	}

	public static void SetPlayShotNum(int _index)
	{
		// Never calls Save itself; the value is persisted only when a later setter passes _save
		// true.
		SetInt(KEY_SHOT_NUM, _index, false);
	}

	/// <summary>0 = 近的, 1 = 遠的</summary>
	public static int GetPlayDistanceNum()
	{
		return PlayerPrefs.GetInt(KEY_DISTANCE_NUM, 0);
	}

	public static void SetPlayDistanceNum(int _no)
	{
		SetInt(KEY_DISTANCE_NUM, _no, false);
	}

	//------------------------------------------------
	// 選択中の弓矢 (slot -1 = single play, 0-3 = members)
	//------------------------------------------------
	public static int GetSelectBallNo(int _playerNo = -1)
	{
		// An unset slot returns ball 0, which is one of the balls owned from the start.
		return PlayerPrefs.GetInt(KEY_BALL_NO + _playerNo, 0);
	}

	public static RACKET_COLOR_TYPE GetSelectBallColor(int _playerNo)
	{
		return (RACKET_COLOR_TYPE)PlayerPrefs.GetInt(KEY_BALL_COLOR + _playerNo, (int)RACKET_COLOR_TYPE.COLOR_0);
	}

	public static void SetSelectBallNo(int _ballNo, RACKET_COLOR_TYPE _color, int _playerNo, bool _save = false)
	{
		// The ball number is written without Save and the colour with _save, so one Save after
		// both persists them as a pair.
		SetInt(KEY_BALL_NO + _playerNo, _ballNo, false);
		SetInt(KEY_BALL_COLOR + _playerNo, (int)_color, _save);
	}

	//------------------------------------------------
	// 弓矢の解放 (per colour)
	//------------------------------------------------
	public static bool IsUnlockBall(int _ballNo, RACKET_COLOR_TYPE _color)
	{
		// Trace: ball 2 in COLOR_0 defaults to 1 and counts as unlocked even if never written,
		// while ball 2 in COLOR_1 or ball 4 in COLOR_0 defaults to 0; an explicit SetUnlockBall(…,
		// false) stores 0 and overrides the starting ownership.
		bool first = _ballNo < FIRST_UNLOCK_BALL_NUM && _color == RACKET_COLOR_TYPE.COLOR_0;
		// Only a stored 1 counts as unlocked; any other stored value reads as locked.
		return PlayerPrefs.GetInt(KEY_UNLOCK_BALL + _ballNo + "_" + (int)_color, first ? 1 : 0) == 1;
	}

	public static void SetUnlockBall(int _ballNo, bool _unlock, bool _save, RACKET_COLOR_TYPE _color = RACKET_COLOR_TYPE.COLOR_0)
	{
		SetInt(KEY_UNLOCK_BALL + _ballNo + "_" + (int)_color, _unlock ? 1 : 0, _save);
	}

	/// <summary>別カラーがいくつ解放されているか (colours other than COLOR_0).</summary>
	public static int GetUnlockRacketOtherColorNum(int _ballNo)
	{
		// Checks only COLOR_1, so the result is always 0 or 1.
		return IsUnlockBall(_ballNo, RACKET_COLOR_TYPE.COLOR_1) ? 1 : 0;
	}

	//------------------------------------------------
	// 記録 (per distance and shot count)
	//------------------------------------------------
	public static int GetRecordScore(GameDataParams.DistanceType _distance, int _shotNum)
	{
		return PlayerPrefs.GetInt(KEY_RECORD + (int)_distance + "_" + _shotNum, 0);
	}

	public static void SetRecordScore(int _score, GameDataParams.DistanceType _distance, int _shotNum, bool _save)
	{
		SetInt(KEY_RECORD + (int)_distance + "_" + _shotNum, _score, _save);
	}

	//------------------------------------------------
	// 弓道場
	//------------------------------------------------
	/// <summary>Stage index; the stage count itself means the random stage button.</summary>
	public static int GetSelectStageNo()
	{
		return PlayerPrefs.GetInt(KEY_STAGE_NO, 0);
	}

	public static void SetSelectStageNo(int _no, bool _save = false)
	{
		SetInt(KEY_STAGE_NO, _no, _save);
	}

	public static bool IsStageUnlock(int _no)
	{
		// No stage is unlocked by default; every unlock must be written explicitly.
		return PlayerPrefs.GetInt(KEY_STAGE_UNLOCK + _no, 0) == 1;
	}

	public static void SetStageUnlock(int _no, bool _unlock, bool _save)
	{
		// The flag is stored per stage index, so unlocking one stage leaves the others unchanged.
		SetInt(KEY_STAGE_UNLOCK + _no, _unlock ? 1 : 0, _save);
	}

	/// <summary>Stages won in 開放戦; it is also the next 開放戦 stage.</summary>
	public static int GetStageClearNum()
	{
		// Defaults to 0, so the first 開放戦 stage is stage 0 on a fresh save.
		return PlayerPrefs.GetInt(KEY_STAGE_CLEAR_NUM, 0);
	}

	public static void SetStageClearNum(int _num, bool _save)
	{
		SetInt(KEY_STAGE_CLEAR_NUM, _num, _save);
	}

	public static bool IsStageOpenBattleFlag()
	{
		return PlayerPrefs.GetInt(KEY_STAGE_OPEN_BATTLE, 0) == 1;
	}

	public static void SetStageOpenBattleFlag(bool _flag, bool _save = false)
	{
		SetInt(KEY_STAGE_OPEN_BATTLE, _flag ? 1 : 0, _save);
	}

	public static void SetSingleAreaPoint(int _point)
	{
		SetInt(KEY_SINGLE_AREA_POINT, _point, false);
	}

	/// <summary>ビデオコンティニューを何回したか</summary>
	public static void SetVideoContinue(int _num)
	{
		SetInt(KEY_VIDEO_CONTINUE, _num, false);
	}

	//------------------------------------------------
	// チャレンジ
	//------------------------------------------------
	public static int GetSelectChallengeAreaNo()
	{
		return PlayerPrefs.GetInt(KEY_CHALLENGE_AREA_NO, 0);
	}

	public static void SetSelectChallengeAreaNo(int _no)
	{
		SetInt(KEY_CHALLENGE_AREA_NO, _no, false);
	}

	public static int GetSelectChallengeStageNo()
	{
		return PlayerPrefs.GetInt(KEY_CHALLENGE_STAGE_NO, 0);
	}

	public static void SetSelectChallengeStageNo(int _no)
	{
		SetInt(KEY_CHALLENGE_STAGE_NO, _no, false);
	}

	public static bool IsChallengeClear(int _areaNo, int _stageNo)
	{
		return PlayerPrefs.GetInt(KEY_CHALLENGE_CLEAR + _areaNo + "_" + _stageNo, 0) == 1;
	}

	public static void SetChallengeClearData(int _areaNo, int _stageNo, bool _clear = true, bool _save = false)
	{
		SetInt(KEY_CHALLENGE_CLEAR + _areaNo + "_" + _stageNo, _clear ? 1 : 0, _save);
	}

	/// <summary>Every stage of the area cleared.</summary>
	public static bool CheckChallengeClear(int _areaNo)
	{
		// Trace: if STAGE_ONESET_NUM were 5 and stages 0-4 of the area are all cleared, the count
		// is 5 and this returns true.
		return GetChallengeClearNum(_areaNo) >= ChallengeData.STAGE_ONESET_NUM;
	}

	/// <summary>Enough stages of the area cleared to open the next area (area -1 has none).</summary>
	public static bool CheckChallengeUnlockNeedClear(int _areaNo)
	{
		return GetChallengeClearNum(_areaNo) >= ChallengeData.STAGE_UNLOCK_NEED;
	}

	private static int GetChallengeClearNum(int _areaNo)
	{
		int num = 0;
		// One key read per stage; stage numbers at or beyond STAGE_ONESET_NUM are never counted
		// even if they were saved.
		for (int i = 0; i < ChallengeData.STAGE_ONESET_NUM; i++)
		{
			if (IsChallengeClear(_areaNo, i))
			{
				num++;
			}
		}
		return num;
	}

	public static bool IsChallengeGotAreaClearReward(int _areaNo)
	{
		return PlayerPrefs.GetInt(KEY_CHALLENGE_REWARD + _areaNo, 0) == 1;
	}

	public static void SetChallengeGotAreaClearReward(int _areaNo, bool _got)
	{
		// Written without Save, so the reward flag is only persisted with a later saving call.
		SetInt(KEY_CHALLENGE_REWARD + _areaNo, _got ? 1 : 0, false);
	}

	//------------------------------------------------
	// キャラ
	//------------------------------------------------
	public static SELECT_CHARA GetSelectCharacter()
	{
		// Shares its key with Scene_Title.PREF_SELECT_CHARA_NO, so a write from either place is
		// read by both.
		return (SELECT_CHARA)PlayerPrefs.GetInt(KEY_SELECT_CHARA, (int)SELECT_CHARA.ERICA);
	}

	public static void SetSelectCharacter(SELECT_CHARA _chara, bool _save = false)
	{
		// The character is stored as its enum int, 0 for ERICA and 1 for BOY, matching the sprite
		// numbers used by CharacterManager.
		SetInt(KEY_SELECT_CHARA, (int)_chara, _save);
	}
}
