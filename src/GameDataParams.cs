using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tables and constants. Plain data: it is read in field initialisers, so nothing here
/// touches the engine while the class is set up.
/// </summary>
public static class GameDataParams
{
	/// <summary>球種 (MAX = not given)</summary>
	public enum ThrowType
	{
		STRAIGHT,
		MAX
	}

	/// <summary>レア度</summary>
	public enum Rarity
	{
		NORMAL,
		RARE,
		SUPER_RARE
	}

	/// <summary>CPUの強さ: the order of CpuArtificialIntelligence's rows. The five buttons show 0-4.</summary>
	public enum AiStrength
	{
		VERY_WEAK,
		WEAK,
		COMMON,
		STRONG,
		VERY_STRONG,
		SPECIAL
	}

	/// <summary>CPUの戦略</summary>
	public enum AiTacticsType
	{
		BALANCE,
		OFFENSIVE,
		PRUDENCE,
		TECHNIC
	}

	/// <summary>近的・遠的</summary>
	public enum DistanceType
	{
		NEAR,
		FAR
	}

	/// <summary>風の強さ: tiers of the wind arrow colours; MAX spans them all.</summary>
	public enum WindType
	{
		WEAK,
		MIDDLE,
		STRONG,
		MAX
	}

	/// <summary>机の種類</summary>
	public enum DeskType
	{
		DESK_0
	}

	/// <summary>弓の形 (index of BowAndArrowListManager's bow meshes)</summary>
	public enum BallType
	{
		NORMAL
	}

	/// <summary>Ball numbers whose thumbnail sits further out.</summary>
	public enum BALL_INDEX
	{
		HATENA,
		MARUKEN,
		MEN,
		MEMBER_ITEM
	}

	/// <summary>弓矢のデータ</summary>
	public class BallParam
	{
		public string ballName;
		public Rarity rarity;
		public float speed;
		/// <summary>Divides the aim wobble's drift, so it must be above 0.</summary>
		public float control;
		public BallType ballType = BallType.NORMAL;
		public Vector3 selectScale = Vector3.one;
		public Vector3 selectOffset = Vector3.zero;
		public Vector3 eulerAngles = Vector3.zero;
		public Vector3 buttonOffset = Vector3.zero;
		public Vector3 buttonSize = Vector3.one;
		public Vector3 stringOffset = Vector3.zero;
		public Vector3 arrowOffset = Vector3.zero;
		/// <summary>Lit cells (1-5) of the throw gauge; 0 would leave the throw UI untouchable.</summary>
		private int throwTypeParam;

		public BallParam(string _ballName, Rarity _rarity, float _speed, float _control, int _throwTypeParam)
		{
			ballName = _ballName;
			rarity = _rarity;
			speed = _speed;
			control = _control;
			throwTypeParam = _throwTypeParam;
		}

		/// <summary>One gauge value serves every throw type.</summary>
		public int GetThrowTypeParam(int _type)
		{
			return throwTypeParam;
		}

		/// <summary>Wind factor: 1 at speed 1; a faster arrow drifts less.</summary>
		public float GetSpeedCorr()
		{
			return 1.0f / speed;
		}
	}

	public const float MIN_SPEED_STATUS = 0.8f;
	public const float MAX_SPEED_STATUS = 1.2f;
	public const float MIN_CONTROL_STATUS = 1.0f;
	public const float MAX_CONTROL_STATUS = 2.0f;

	/// <summary>0-3 are owned from the start, 4-27 come from the gacha, 28-36 from 全国遠征, 37 is the collaboration bow.</summary>
	private static readonly BallParam[] BALL_DATA = new BallParam[]
	{
		new BallParam("竹の弓", Rarity.NORMAL, 1.0f, 1.2f, 1),
		new BallParam("木の弓", Rarity.NORMAL, 0.9f, 1.4f, 1),
		new BallParam("練習の弓", Rarity.NORMAL, 0.9f, 1.2f, 2),
		new BallParam("短い弓", Rarity.NORMAL, 1.0f, 1.1f, 2),
		new BallParam("赤い弓", Rarity.NORMAL, 1.0f, 1.3f, 1),
		new BallParam("青い弓", Rarity.NORMAL, 0.9f, 1.4f, 2),
		new BallParam("緑の弓", Rarity.NORMAL, 1.0f, 1.2f, 2),
		new BallParam("黄色い弓", Rarity.NORMAL, 1.0f, 1.3f, 1),
		new BallParam("白い弓", Rarity.NORMAL, 0.9f, 1.5f, 2),
		new BallParam("黒い弓", Rarity.NORMAL, 1.1f, 1.1f, 1),
		new BallParam("桜の弓", Rarity.NORMAL, 0.9f, 1.4f, 2),
		new BallParam("紅葉の弓", Rarity.NORMAL, 1.0f, 1.3f, 2),
		new BallParam("雪の弓", Rarity.NORMAL, 0.9f, 1.5f, 1),
		new BallParam("月の弓", Rarity.NORMAL, 1.0f, 1.4f, 2),
		new BallParam("星の弓", Rarity.NORMAL, 1.1f, 1.2f, 1),
		new BallParam("花の弓", Rarity.NORMAL, 1.0f, 1.3f, 2),
		new BallParam("鉄の弓", Rarity.RARE, 1.1f, 1.4f, 3),
		new BallParam("銀の弓", Rarity.RARE, 1.0f, 1.6f, 3),
		new BallParam("金の弓", Rarity.RARE, 1.1f, 1.5f, 3),
		new BallParam("水晶の弓", Rarity.RARE, 1.0f, 1.7f, 3),
		new BallParam("炎の弓", Rarity.RARE, 1.1f, 1.4f, 3),
		new BallParam("氷の弓", Rarity.RARE, 1.0f, 1.6f, 3),
		new BallParam("雷の弓", Rarity.RARE, 1.1f, 1.5f, 3),
		new BallParam("風の弓", Rarity.RARE, 1.0f, 1.7f, 3),
		new BallParam("龍の弓", Rarity.SUPER_RARE, 1.2f, 1.8f, 5),
		new BallParam("鳳凰の弓", Rarity.SUPER_RARE, 1.1f, 2.0f, 4),
		new BallParam("虎の弓", Rarity.SUPER_RARE, 1.2f, 1.7f, 5),
		new BallParam("亀の弓", Rarity.SUPER_RARE, 1.1f, 1.9f, 4),
		new BallParam("遠征の弓 1", Rarity.RARE, 1.1f, 1.5f, 3),
		new BallParam("遠征の弓 2", Rarity.RARE, 1.0f, 1.7f, 3),
		new BallParam("遠征の弓 3", Rarity.RARE, 1.1f, 1.6f, 3),
		new BallParam("遠征の弓 4", Rarity.RARE, 1.1f, 1.7f, 4),
		new BallParam("遠征の弓 5", Rarity.SUPER_RARE, 1.1f, 1.8f, 4),
		new BallParam("遠征の弓 6", Rarity.SUPER_RARE, 1.2f, 1.7f, 4),
		new BallParam("遠征の弓 7", Rarity.SUPER_RARE, 1.1f, 1.9f, 5),
		new BallParam("遠征の弓 8", Rarity.SUPER_RARE, 1.2f, 1.8f, 5),
		new BallParam("遠征の弓 9", Rarity.SUPER_RARE, 1.2f, 2.0f, 5),
		new BallParam("コラボの弓", Rarity.SUPER_RARE, 1.1f, 1.8f, 4),
	};

	/// <summary>Number of 全国遠征 battles that unlocks each of these bows (kept out of the gacha).</summary>
	public static readonly Dictionary<int, int> BALL_UNLOCK_NEED_NUM = new Dictionary<int, int>
	{
		{ 28, 5 }, { 29, 10 }, { 30, 15 }, { 31, 20 }, { 32, 25 }, { 33, 30 }, { 34, 35 }, { 35, 40 }, { 36, 45 },
	};

	/// <summary>How each of these bows is unlocked (a gold lock on the select screen).</summary>
	public static readonly Dictionary<int, string> BALL_UNLOCK_DESC = CreateUnlockDesc();

	public const int MAX_PLAYER_NUM = 4;

	/// <summary>Players 0-3, then the CPU colour last.</summary>
	public static readonly Color[] PlayerColor = new Color[]
	{
		Color.red,
		Color.blue,
		Color.yellow,
		Color.green,
		new Color(199f / 255f, 64f / 255f, 1f),
	};

	/// <summary>開放戦の風 per stage (StageListManager order).</summary>
	public static readonly WindType[] stageOpenBattleWindType = new WindType[]
	{
		WindType.WEAK, WindType.WEAK, WindType.WEAK, WindType.WEAK,
		WindType.MIDDLE, WindType.MIDDLE, WindType.MIDDLE, WindType.MIDDLE,
		WindType.STRONG, WindType.STRONG, WindType.STRONG, WindType.STRONG,
	};

	/// <summary>開放戦のCPUの強さ per stage (StageListManager order).</summary>
	public static readonly AiStrength[] stageOpneBattleAiStrength = new AiStrength[]
	{
		AiStrength.VERY_WEAK, AiStrength.WEAK, AiStrength.WEAK, AiStrength.COMMON,
		AiStrength.COMMON, AiStrength.COMMON, AiStrength.STRONG, AiStrength.STRONG,
		AiStrength.STRONG, AiStrength.VERY_STRONG, AiStrength.VERY_STRONG, AiStrength.VERY_STRONG,
	};

	public const float BGM_VOLUME = 1.0f;
	public const int VIDEO_AD_POINT = 100;
	public const string SOUND_ON_TEX_NAME = "tex_menu_sound_on";
	public const string SOUND_OFF_TEX_NAME = "tex_menu_sound_off";

	/// <summary>射数 per shot index 0-2</summary>
	private static readonly int[] PLAY_SHOT_NUM = new int[] { 2, 4, 8 };

	private static Dictionary<int, string> CreateUnlockDesc()
	{
		Dictionary<int, string> desc = new Dictionary<int, string>();
		foreach (KeyValuePair<int, int> need in BALL_UNLOCK_NEED_NUM)
		{
			desc.Add(need.Key, "全国遠征で" + need.Value + "回対戦すると" + Environment.NewLine + "解放されます");
		}
		return desc;
	}

	public static int GetBallNum()
	{
		return BALL_DATA.Length;
	}

	public static BallParam GetBallData(int _no)
	{
		return BALL_DATA[_no];
	}

	public static string[] GetBallName()
	{
		string[] names = new string[BALL_DATA.Length];
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = BALL_DATA[i].ballName;
		}
		return names;
	}

	/// <summary>A random gacha bow (0-27) whose rarity fits the strength: 0-1 normal, 2-3 rare, 4-5 super rare.</summary>
	public static int GetRandomCpuBall(int _aiStrength)
	{
		Rarity rarity = (Rarity)(_aiStrength / 2);
		List<int> list = new List<int>();
		for (int i = 0; i < 28; i++)
		{
			if (BALL_DATA[i].rarity == rarity)
			{
				list.Add(i);
			}
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static int GetPlayShotNum(int _index)
	{
		return PLAY_SHOT_NUM[_index];
	}

	public static int GetMaxShotNum()
	{
		return PLAY_SHOT_NUM[PLAY_SHOT_NUM.Length - 1];
	}

	/// <summary>0 = 近的, 1 = 遠的</summary>
	public static DistanceType GetPlayDistanceType(int _no)
	{
		return (DistanceType)_no;
	}

	/// <summary>Wind speed in m: WEAK 0-3, MIDDLE 3-6, STRONG 6-8, MAX 0-8 (the wind sound is full at 8).</summary>
	public static float GetRandomWindSpeed(WindType _type)
	{
		switch (_type)
		{
			case WindType.WEAK:
				return UnityEngine.Random.Range(0.0f, 3.0f);
			case WindType.MIDDLE:
				return UnityEngine.Random.Range(3.0f, 6.0f);
			case WindType.STRONG:
				return UnityEngine.Random.Range(6.0f, 8.0f);
			default:
				return UnityEngine.Random.Range(0.0f, 8.0f);
		}
	}
}
