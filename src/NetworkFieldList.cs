/*
 * Holds fixed lookup tables for profile fields (gender, region, subject, club, tactics and title
 * word lists) and records in PlayerPrefs which title rows are unlocked. A title is identified by
 * its row index in AchiveList, and unlocking it stores 1 under "ACHIEVE_OPEN" plus that index.
 * Newly unlocked indices gather in the shared newAchieveList until the caller saves, reloads or
 * clears it. Typed methods turn an ACHIEVE_TYPE and an offset into a row index through
 * CheckIndexBase, which writes the shared IndexBase field that the caller reads right after.
 * Per-type counters live separately under "ACHIEVE_INT" plus the type's number, and every member
 * is static, so all callers share one state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Although it derives from MonoBehaviour, every member is static, so the tables and unlock state
/// are used without an instance and are shared process-wide.
/// </summary>
public class NetworkFieldList : MonoBehaviour
{
	/// <summary>
	/// Each member picks a contiguous block of AchiveList rows through CheckIndexBase; the numeric
	/// value is also the suffix of that type's counter key, so renumbering would orphan stored
	/// counters.
	/// </summary>
	public enum ACHIEVE_TYPE
	{
		OPEN_RACKET = 0,
		ONLINE_BATTLE_NUM = 1,
		CHALLENGE_AREA_CLEAR = 2,
		ONLINE_BATTLE_WIN = 3,
		ONLINE_BATTLE_LOSE = 4
	}

	/// <summary>
	/// These two values equal the column positions 0 and 1 of the two-column tables below.
	/// </summary>
	public static int NAME = 0;
	public static int FIELD = 1;
	public static string[] GenderList = new string[2] { "男", "女" };
	/// <summary>
	/// 48 rows of display text plus a key string; AchiveTag3 rows 0 to 47, and AchiveList rows 92
	/// to 139, repeat the first column in the same order.
	/// </summary>
	public static string[,] AddressList = new string[48, 2]
	{
		{ "北海道", "address_hokkaido" },
		{ "青森", "address_aomori" },
		{ "岩手", "address_iwate" },
		{ "宮城", "address_miyagi" },
		{ "秋田", "address_akita" },
		{ "山形", "address_yamagata" },
		{ "福島", "address_fukushima" },
		{ "茨城", "address_ibaraki" },
		{ "栃木", "address_tochigi" },
		{ "群馬", "address_gunma" },
		{ "埼玉", "address_saitama" },
		{ "千葉", "address_chiba" },
		{ "東京", "address_tokyo" },
		{ "神奈川", "address_kanagawa" },
		{ "新潟", "address_niigata" },
		{ "富山", "address_toyama" },
		{ "石川", "address_ishikawa" },
		{ "福井", "address_fukui" },
		{ "山梨", "address_yamanashi" },
		{ "長野", "address_nagano" },
		{ "岐阜", "address_gifu" },
		{ "静岡", "address_shizuoka" },
		{ "愛知", "address_aichi" },
		{ "三重", "address_mie" },
		{ "滋賀", "address_shiga" },
		{ "京都", "address_kyoto" },
		{ "大阪", "address_osaka" },
		{ "兵庫", "address_hyogo" },
		{ "奈良", "address_nara" },
		{ "和歌山", "address_wakayama" },
		{ "鳥取", "address_tottori" },
		{ "島根", "address_shimane" },
		{ "岡山", "address_okayama" },
		{ "広島", "address_hiroshima" },
		{ "山口", "address_yamaguchi" },
		{ "徳島", "address_tokushima" },
		{ "香川", "address_kagawa" },
		{ "愛媛", "address_ehime" },
		{ "高知", "address_kochi" },
		{ "福岡", "address_fukuoka" },
		{ "佐賀", "address_saga" },
		{ "長崎", "address_nagasaki" },
		{ "熊本", "address_kumamoto" },
		{ "大分", "address_oita" },
		{ "宮崎", "address_miyazaki" },
		{ "鹿児島", "address_kagoshima" },
		{ "沖縄", "address_okinawa" },
		{ "海外", "address_other" }
	};

	/// <summary>
	/// 11 rows of display text plus key; the same 11 names open AchiveTag5 in the same order, at
	/// AchiveList rows 195 to 205.
	/// </summary>
	public static string[,] SubjectList = new string[11, 2]
	{
		{ "国語", "subject_japanese" },
		{ "数学", "subject_mathematics" },
		{ "社会", "subject_socialStudies" },
		{ "英語", "subject_english" },
		{ "理科", "subject_science" },
		{ "音楽", "subject_music" },
		{ "美術", "subject_art" },
		{ "体育", "subject_physical" },
		{ "技術", "subject_technical" },
		{ "家庭", "subject_homeEconomics" },
		{ "道徳", "subject_moral" }
	};

	/// <summary>
	/// 19 rows of display text plus key; the club titles in AchiveTag5 use shortened forms of these
	/// names, in a different order.
	/// </summary>
	public static string[,] ClubList = new string[19, 2]
	{
		{ "野球部", "club_baseBall" },
		{ "サッカー部", "club_soccer" },
		{ "テニス部", "club_tennis" },
		{ "卓球部", "club_tableTennis" },
		{ "陸上部", "club_athletics" },
		{ "柔道部", "club_judo" },
		{ "剣道部", "club_kendo" },
		{ "水泳部", "club_swimming" },
		{ "バレー部", "club_valley" },
		{ "バスケ部", "club_basketBall" },
		{ "吹奏楽部", "club_windMusic" },
		{ "軽音部", "club_band" },
		{ "美術部", "club_art" },
		{ "演劇部", "club_drama" },
		{ "書道部", "club_calligraphy" },
		{ "情報処理部", "club_information" },
		{ "漫画アニメ部", "club_comic" },
		{ "帰宅部", "club_goHome" },
		{ "生徒会執行部", "club_studentCouncil" }
	};

	public static string[] TacticsList = new string[4] { "バランスよく戦おう！", "ガンガン攻めよう！", "慎重に対処！", "テクニックで翻弄！" };

	/// <summary>
	/// Master title table, 226 rows of title text and unlock condition text. Rows 0 to 224 are
	/// AchiveTag0 through AchiveTag5 laid end to end (43 + 30 + 19 + 58 + 45 + 30 = 225 rows), and
	/// row 225 is one extra entry found only here. Every unlock index, counter offset and
	/// hard-coded range in this class refers to positions in this table, so inserting or reordering
	/// rows shifts all of them.
	/// </summary>
	public static string[,] AchiveList = new string[226, 2]
	{
		{ "", "[最初から選択可]" },
		{ "初心者", "[最初から選択可]" },
		{ "小学生", "[最初から選択可]" },
		{ "中学生", "[最初から選択可]" },
		{ "高校生", "[最初から選択可]" },
		{ "大学生", "[最初から選択可]" },
		{ "社会人", "[最初から選択可]" },
		{ "無職", "[最初から選択可]" },
		{ "青年", "[最初から選択可]" },
		{ "中年", "[最初から選択可]" },
		{ "老人", "[最初から選択可]" },
		{ "少年", "[最初から選択可]" },
		{ "少女", "[最初から選択可]" },
		{ "男", "[最初から選択可]" },
		{ "女", "[最初から選択可]" },
		{ "お兄さん", "[最初から選択可]" },
		{ "お姉さん", "[最初から選択可]" },
		{ "おじさん", "[最初から選択可]" },
		{ "おばさん", "[最初から選択可]" },
		{ "紳士", "[最初から選択可]" },
		{ "淑女", "[最初から選択可]" },
		{ "王", "[最初から選択可]" },
		{ "姫", "[最初から選択可]" },
		{ "ヒーロー", "[最初から選択可]" },
		{ "ヒロイン", "[最初から選択可]" },
		{ "アイドル", "[最初から選択可]" },
		{ "友達", "[最初から選択可]" },
		{ "ライバル", "[最初から選択可]" },
		{ "精霊", "[最初から選択可]" },
		{ "かけだし", "[弓矢を5種類解放]" },
		{ "ガキ大将", "[弓矢を10種類解放]" },
		{ "コレクター", "[弓矢を15種類解放]" },
		{ "マニア", "[弓矢を20種類解放]" },
		{ "博士", "[弓矢を30種類解放]" },
		{ "見習い", "[全国遠征を10回行う]" },
		{ "戦士", "[全国遠征を50回行う]" },
		{ "隊長", "[全国遠征を100回行う]" },
		{ "将軍", "[全国遠征を200回行う]" },
		{ "勇者", "[全国遠征を500回行う]" },
		{ "英雄", "[全国遠征を1000回行う]" },
		{ "伝説", "[全国遠征を3000回行う]" },
		{ "神", "[全国遠征を5000回行う]" },
		{ "最高神", "[全国遠征を10000回行う]" },
		{ "平凡", "[最初から選択可]" },
		{ "修行中", "[最初から選択可]" },
		{ "自称", "[最初から選択可]" },
		{ "化身", "[最初から選択可]" },
		{ "奇跡", "[最初から選択可]" },
		{ "魔法", "[最初から選択可]" },
		{ "永遠", "[最初から選択可]" },
		{ "新米", "[最初から選択可]" },
		{ "器用", "[最初から選択可]" },
		{ "先輩", "[チャレンジのエリア1を全クリア]" },
		{ "腕利き", "[チャレンジのエリア2を全クリア]" },
		{ "実力者", "[チャレンジのエリア3を全クリア]" },
		{ "努力", "[全国遠征で10勝]" },
		{ "常連", "[全国遠征で30勝]" },
		{ "手練れ", "[全国遠征で60勝]" },
		{ "百戦錬磨", "[全国遠征で100勝]" },
		{ "豪傑", "[全国遠征で300勝]" },
		{ "最強", "[全国遠征で600勝]" },
		{ "ラッキー", "[全国遠征で777勝]" },
		{ "一騎当千", "[全国遠征で1000勝]" },
		{ "無敵", "[全国遠征で3000勝]" },
		{ "天下無双", "[全国遠征で5000勝]" },
		{ "古今万勝", "[全国遠征で10000勝]" },
		{ "逆境", "[全国遠征で10敗]" },
		{ "不屈", "[全国遠征で30敗]" },
		{ "闇", "[全国遠征で60敗]" },
		{ "修羅", "[全国遠征で100敗]" },
		{ "不死", "[全国遠征で300敗]" },
		{ "ゾンビ", "[全国遠征で600敗]" },
		{ "死神", "[全国遠征で1000敗]" },
		{ "強い", "[最初から選択可]" },
		{ "弱い", "[最初から選択可]" },
		{ "やさしい", "[最初から選択可]" },
		{ "怖い", "[最初から選択可]" },
		{ "かっこいい", "[最初から選択可]" },
		{ "可愛い", "[最初から選択可]" },
		{ "良い", "[最初から選択可]" },
		{ "悪い", "[最初から選択可]" },
		{ "速い", "[最初から選択可]" },
		{ "遅い", "[最初から選択可]" },
		{ "明るい", "[最初から選択可]" },
		{ "暗い", "[最初から選択可]" },
		{ "好き", "[最初から選択可]" },
		{ "楽しい", "[最初から選択可]" },
		{ "すごい", "[最初から選択可]" },
		{ "めずらしい", "[最初から選択可]" },
		{ "危ない", "[最初から選択可]" },
		{ "怪しい", "[最初から選択可]" },
		{ "恐ろしい", "[最初から選択可]" },
		{ "北海道", "[北海道を選択]" },
		{ "青森", "[青森を選択]" },
		{ "岩手", "[岩手を選択]" },
		{ "宮城", "[宮城を選択]" },
		{ "秋田", "[秋田を選択]" },
		{ "山形", "[山形を選択]" },
		{ "福島", "[福島を選択]" },
		{ "茨城", "[茨城を選択]" },
		{ "栃木", "[栃木を選択]" },
		{ "群馬", "[群馬を選択]" },
		{ "埼玉", "[埼玉を選択]" },
		{ "千葉", "[千葉を選択]" },
		{ "東京", "[東京を選択]" },
		{ "神奈川", "[神奈川を選択]" },
		{ "新潟", "[新潟を選択]" },
		{ "富山", "[富山を選択]" },
		{ "石川", "[石川を選択]" },
		{ "福井", "[福井を選択]" },
		{ "山梨", "[山梨を選択]" },
		{ "長野", "[長野を選択]" },
		{ "岐阜", "[岐阜を選択]" },
		{ "静岡", "[静岡を選択]" },
		{ "愛知", "[愛知を選択]" },
		{ "三重", "[三重を選択]" },
		{ "滋賀", "[滋賀を選択]" },
		{ "京都", "[京都を選択]" },
		{ "大阪", "[大阪を選択]" },
		{ "兵庫", "[兵庫を選択]" },
		{ "奈良", "[奈良を選択]" },
		{ "和歌山", "[和歌山を選択]" },
		{ "鳥取", "[鳥取を選択]" },
		{ "島根", "[島根を選択]" },
		{ "岡山", "[岡山を選択]" },
		{ "広島", "[広島を選択]" },
		{ "山口", "[山口を選択]" },
		{ "徳島", "[徳島を選択]" },
		{ "香川", "[香川を選択]" },
		{ "愛媛", "[愛媛を選択]" },
		{ "高知", "[高知を選択]" },
		{ "福岡", "[福岡を選択]" },
		{ "佐賀", "[佐賀を選択]" },
		{ "長崎", "[長崎を選択]" },
		{ "熊本", "[熊本を選択]" },
		{ "大分", "[大分を選択]" },
		{ "宮崎", "[宮崎を選択]" },
		{ "鹿児島", "[鹿児島を選択]" },
		{ "沖縄", "[沖縄を選択]" },
		{ "海外", "[海外を選択]" },
		{ "日本", "[最初から選択可]" },
		{ "世界", "[最初から選択可]" },
		{ "魔界", "[最初から選択可]" },
		{ "異世界", "[最初から選択可]" },
		{ "地上", "[最初から選択可]" },
		{ "海", "[最初から選択可]" },
		{ "空", "[最初から選択可]" },
		{ "山", "[最初から選択可]" },
		{ "森", "[最初から選択可]" },
		{ "町", "[最初から選択可]" },
		{ "弓", "[最初から選択可]" },
		{ "矢", "[最初から選択可]" },
		{ "射", "[最初から選択可]" },
		{ "的中", "[最初から選択可]" },
		{ "残心", "[最初から選択可]" },
		{ "和", "[最初から選択可]" },
		{ "極", "[最初から選択可]" },
		{ "心技体", "[最初から選択可]" },
		{ "一射入魂", "[最初から選択可]" },
		{ "精神統一", "[最初から選択可]" },
		{ "射手", "[最初から選択可]" },
		{ "狩人", "[最初から選択可]" },
		{ "師範", "[最初から選択可]" },
		{ "凄腕", "[最初から選択可]" },
		{ "名人", "[最初から選択可]" },
		{ "達人", "[最初から選択可]" },
		{ "弓聖", "[最初から選択可]" },
		{ "黄金", "[最初から選択可]" },
		{ "プラチナ", "[最初から選択可]" },
		{ "世代", "[最初から選択可]" },
		{ "手", "[最初から選択可]" },
		{ "足", "[最初から選択可]" },
		{ "右手", "[最初から選択可]" },
		{ "左手", "[最初から選択可]" },
		{ "使い", "[最初から選択可]" },
		{ "申し子", "[最初から選択可]" },
		{ "ゴールデン", "[最初から選択可]" },
		{ "太陽", "[最初から選択可]" },
		{ "アジア", "[最初から選択可]" },
		{ "ジャパン", "[最初から選択可]" },
		{ "リアル", "[最初から選択可]" },
		{ "ミラクル", "[最初から選択可]" },
		{ "稀代", "[最初から選択可]" },
		{ "王子様", "[最初から選択可]" },
		{ "皇帝", "[最初から選択可]" },
		{ "貴公子", "[最初から選択可]" },
		{ "魔術師", "[最初から選択可]" },
		{ "妖精", "[最初から選択可]" },
		{ "巨人", "[最初から選択可]" },
		{ "サイボーグ", "[最初から選択可]" },
		{ "悪魔", "[最初から選択可]" },
		{ "至宝", "[最初から選択可]" },
		{ "赤い", "[最初から選択可]" },
		{ "黒い", "[最初から選択可]" },
		{ "白い", "[最初から選択可]" },
		{ "国語", "[国語を選択]" },
		{ "数学", "[数学を選択]" },
		{ "社会", "[社会を選択]" },
		{ "英語", "[英語を選択]" },
		{ "理科", "[理科を選択]" },
		{ "音楽", "[音楽を選択]" },
		{ "美術", "[美術を選択または、美術部に所属]" },
		{ "体育", "[体育を選択]" },
		{ "技術", "[技術を選択]" },
		{ "家庭", "[家庭を選択]" },
		{ "道徳", "[道徳を選択]" },
		{ "野球", "[野球部に所属]" },
		{ "サッカー", "[サッカー部に所属]" },
		{ "テニス", "[テニス部に所属]" },
		{ "卓球", "[卓球部に所属]" },
		{ "陸上", "[陸上部に所属]" },
		{ "柔道", "[柔道部に所属]" },
		{ "水泳", "[水泳部に所属]" },
		{ "バレー", "[バレー部に所属]" },
		{ "バスケ", "[バスケ部に所属]" },
		{ "吹奏楽", "[吹奏楽部に所属]" },
		{ "演劇", "[演劇部に所属]" },
		{ "書道", "[書道部に所属]" },
		{ "帰宅", "[帰宅部に所属]" },
		{ "生徒会", "[生徒会執行部に所属]" },
		{ "漫画", "[漫画アニメ部に所属]" },
		{ "アニメ", "[漫画アニメ部に所属]" },
		{ "情報", "[情報処理部に所属]" },
		{ "軽音", "[軽音部に所属]" },
		{ "剣道", "[剣道部に所属]" },
		{ "弓道", "[弓道部に所属]" }
	};

	/// <summary>
	/// Rows 0 to 42 of AchiveList: 0 to 28 are opened by default, 29 to 33 form the OPEN_RACKET
	/// block and 34 to 42 the ONLINE_BATTLE_NUM block.
	/// </summary>
	public static string[,] AchiveTag0 = new string[43, 2]
	{
		{ "", "[最初から選択可]" },
		{ "初心者", "[最初から選択可]" },
		{ "小学生", "[最初から選択可]" },
		{ "中学生", "[最初から選択可]" },
		{ "高校生", "[最初から選択可]" },
		{ "大学生", "[最初から選択可]" },
		{ "社会人", "[最初から選択可]" },
		{ "無職", "[最初から選択可]" },
		{ "青年", "[最初から選択可]" },
		{ "中年", "[最初から選択可]" },
		{ "老人", "[最初から選択可]" },
		{ "少年", "[最初から選択可]" },
		{ "少女", "[最初から選択可]" },
		{ "男", "[最初から選択可]" },
		{ "女", "[最初から選択可]" },
		{ "お兄さん", "[最初から選択可]" },
		{ "お姉さん", "[最初から選択可]" },
		{ "おじさん", "[最初から選択可]" },
		{ "おばさん", "[最初から選択可]" },
		{ "紳士", "[最初から選択可]" },
		{ "淑女", "[最初から選択可]" },
		{ "王", "[最初から選択可]" },
		{ "姫", "[最初から選択可]" },
		{ "ヒーロー", "[最初から選択可]" },
		{ "ヒロイン", "[最初から選択可]" },
		{ "アイドル", "[最初から選択可]" },
		{ "友達", "[最初から選択可]" },
		{ "ライバル", "[最初から選択可]" },
		{ "精霊", "[最初から選択可]" },
		{ "かけだし", "[弓矢を5種類解放]" },
		{ "ガキ大将", "[弓矢を10種類解放]" },
		{ "コレクター", "[弓矢を15種類解放]" },
		{ "マニア", "[弓矢を20種類解放]" },
		{ "博士", "[弓矢を30種類解放]" },
		{ "見習い", "[全国遠征を10回行う]" },
		{ "戦士", "[全国遠征を50回行う]" },
		{ "隊長", "[全国遠征を100回行う]" },
		{ "将軍", "[全国遠征を200回行う]" },
		{ "勇者", "[全国遠征を500回行う]" },
		{ "英雄", "[全国遠征を1000回行う]" },
		{ "伝説", "[全国遠征を3000回行う]" },
		{ "神", "[全国遠征を5000回行う]" },
		{ "最高神", "[全国遠征を10000回行う]" }
	};

	/// <summary>
	/// Rows 43 to 72 of AchiveList: 43 to 51 are opened by default, 52 to 54 are the
	/// CHALLENGE_AREA_CLEAR block, 55 to 65 the ONLINE_BATTLE_WIN block and 66 to 72 the
	/// ONLINE_BATTLE_LOSE block.
	/// </summary>
	public static string[,] AchiveTag1 = new string[30, 2]
	{
		{ "平凡", "[最初から選択可]" },
		{ "修行中", "[最初から選択可]" },
		{ "自称", "[最初から選択可]" },
		{ "化身", "[最初から選択可]" },
		{ "奇跡", "[最初から選択可]" },
		{ "魔法", "[最初から選択可]" },
		{ "永遠", "[最初から選択可]" },
		{ "新米", "[最初から選択可]" },
		{ "器用", "[最初から選択可]" },
		{ "先輩", "[チャレンジのエリア1を全クリア]" },
		{ "腕利き", "[チャレンジのエリア2を全クリア]" },
		{ "実力者", "[チャレンジのエリア3を全クリア]" },
		{ "努力", "[全国遠征で10勝]" },
		{ "常連", "[全国遠征で30勝]" },
		{ "手練れ", "[全国遠征で60勝]" },
		{ "百戦錬磨", "[全国遠征で100勝]" },
		{ "豪傑", "[全国遠征で300勝]" },
		{ "最強", "[全国遠征で600勝]" },
		{ "ラッキー", "[全国遠征で777勝]" },
		{ "一騎当千", "[全国遠征で1000勝]" },
		{ "無敵", "[全国遠征で3000勝]" },
		{ "天下無双", "[全国遠征で5000勝]" },
		{ "古今万勝", "[全国遠征で10000勝]" },
		{ "逆境", "[全国遠征で10敗]" },
		{ "不屈", "[全国遠征で30敗]" },
		{ "闇", "[全国遠征で60敗]" },
		{ "修羅", "[全国遠征で100敗]" },
		{ "不死", "[全国遠征で300敗]" },
		{ "ゾンビ", "[全国遠征で600敗]" },
		{ "死神", "[全国遠征で1000敗]" }
	};

	/// <summary>
	/// Rows 73 to 91 of AchiveList, all opened by default.
	/// </summary>
	public static string[,] AchiveTag2 = new string[19, 2]
	{
		{ "強い", "[最初から選択可]" },
		{ "弱い", "[最初から選択可]" },
		{ "やさしい", "[最初から選択可]" },
		{ "怖い", "[最初から選択可]" },
		{ "かっこいい", "[最初から選択可]" },
		{ "可愛い", "[最初から選択可]" },
		{ "良い", "[最初から選択可]" },
		{ "悪い", "[最初から選択可]" },
		{ "速い", "[最初から選択可]" },
		{ "遅い", "[最初から選択可]" },
		{ "明るい", "[最初から選択可]" },
		{ "暗い", "[最初から選択可]" },
		{ "好き", "[最初から選択可]" },
		{ "楽しい", "[最初から選択可]" },
		{ "すごい", "[最初から選択可]" },
		{ "めずらしい", "[最初から選択可]" },
		{ "危ない", "[最初から選択可]" },
		{ "怪しい", "[最初から選択可]" },
		{ "恐ろしい", "[最初から選択可]" }
	};

	/// <summary>
	/// Rows 92 to 149 of AchiveList: the first 48 match AddressList, and the last 10 (140 to 149)
	/// are opened by default.
	/// </summary>
	public static string[,] AchiveTag3 = new string[58, 2]
	{
		{ "北海道", "[北海道を選択]" },
		{ "青森", "[青森を選択]" },
		{ "岩手", "[岩手を選択]" },
		{ "宮城", "[宮城を選択]" },
		{ "秋田", "[秋田を選択]" },
		{ "山形", "[山形を選択]" },
		{ "福島", "[福島を選択]" },
		{ "茨城", "[茨城を選択]" },
		{ "栃木", "[栃木を選択]" },
		{ "群馬", "[群馬を選択]" },
		{ "埼玉", "[埼玉を選択]" },
		{ "千葉", "[千葉を選択]" },
		{ "東京", "[東京を選択]" },
		{ "神奈川", "[神奈川を選択]" },
		{ "新潟", "[新潟を選択]" },
		{ "富山", "[富山を選択]" },
		{ "石川", "[石川を選択]" },
		{ "福井", "[福井を選択]" },
		{ "山梨", "[山梨を選択]" },
		{ "長野", "[長野を選択]" },
		{ "岐阜", "[岐阜を選択]" },
		{ "静岡", "[静岡を選択]" },
		{ "愛知", "[愛知を選択]" },
		{ "三重", "[三重を選択]" },
		{ "滋賀", "[滋賀を選択]" },
		{ "京都", "[京都を選択]" },
		{ "大阪", "[大阪を選択]" },
		{ "兵庫", "[兵庫を選択]" },
		{ "奈良", "[奈良を選択]" },
		{ "和歌山", "[和歌山を選択]" },
		{ "鳥取", "[鳥取を選択]" },
		{ "島根", "[島根を選択]" },
		{ "岡山", "[岡山を選択]" },
		{ "広島", "[広島を選択]" },
		{ "山口", "[山口を選択]" },
		{ "徳島", "[徳島を選択]" },
		{ "香川", "[香川を選択]" },
		{ "愛媛", "[愛媛を選択]" },
		{ "高知", "[高知を選択]" },
		{ "福岡", "[福岡を選択]" },
		{ "佐賀", "[佐賀を選択]" },
		{ "長崎", "[長崎を選択]" },
		{ "熊本", "[熊本を選択]" },
		{ "大分", "[大分を選択]" },
		{ "宮崎", "[宮崎を選択]" },
		{ "鹿児島", "[鹿児島を選択]" },
		{ "沖縄", "[沖縄を選択]" },
		{ "海外", "[海外を選択]" },
		{ "日本", "[最初から選択可]" },
		{ "世界", "[最初から選択可]" },
		{ "魔界", "[最初から選択可]" },
		{ "異世界", "[最初から選択可]" },
		{ "地上", "[最初から選択可]" },
		{ "海", "[最初から選択可]" },
		{ "空", "[最初から選択可]" },
		{ "山", "[最初から選択可]" },
		{ "森", "[最初から選択可]" },
		{ "町", "[最初から選択可]" }
	};

	/// <summary>
	/// Rows 150 to 194 of AchiveList, all inside the default-open range 140 to 194.
	/// </summary>
	public static string[,] AchiveTag4 = new string[45, 2]
	{
		{ "弓", "[最初から選択可]" },
		{ "矢", "[最初から選択可]" },
		{ "射", "[最初から選択可]" },
		{ "的中", "[最初から選択可]" },
		{ "残心", "[最初から選択可]" },
		{ "和", "[最初から選択可]" },
		{ "極", "[最初から選択可]" },
		{ "心技体", "[最初から選択可]" },
		{ "一射入魂", "[最初から選択可]" },
		{ "精神統一", "[最初から選択可]" },
		{ "射手", "[最初から選択可]" },
		{ "狩人", "[最初から選択可]" },
		{ "師範", "[最初から選択可]" },
		{ "凄腕", "[最初から選択可]" },
		{ "名人", "[最初から選択可]" },
		{ "達人", "[最初から選択可]" },
		{ "弓聖", "[最初から選択可]" },
		{ "黄金", "[最初から選択可]" },
		{ "プラチナ", "[最初から選択可]" },
		{ "世代", "[最初から選択可]" },
		{ "手", "[最初から選択可]" },
		{ "足", "[最初から選択可]" },
		{ "右手", "[最初から選択可]" },
		{ "左手", "[最初から選択可]" },
		{ "使い", "[最初から選択可]" },
		{ "申し子", "[最初から選択可]" },
		{ "ゴールデン", "[最初から選択可]" },
		{ "太陽", "[最初から選択可]" },
		{ "アジア", "[最初から選択可]" },
		{ "ジャパン", "[最初から選択可]" },
		{ "リアル", "[最初から選択可]" },
		{ "ミラクル", "[最初から選択可]" },
		{ "稀代", "[最初から選択可]" },
		{ "王子様", "[最初から選択可]" },
		{ "皇帝", "[最初から選択可]" },
		{ "貴公子", "[最初から選択可]" },
		{ "魔術師", "[最初から選択可]" },
		{ "妖精", "[最初から選択可]" },
		{ "巨人", "[最初から選択可]" },
		{ "サイボーグ", "[最初から選択可]" },
		{ "悪魔", "[最初から選択可]" },
		{ "至宝", "[最初から選択可]" },
		{ "赤い", "[最初から選択可]" },
		{ "黒い", "[最初から選択可]" },
		{ "白い", "[最初から選択可]" }
	};

	/// <summary>
	/// Rows 195 to 224 of AchiveList; the extra final row of AchiveList, index 225, is not repeated
	/// here.
	/// </summary>
	public static string[,] AchiveTag5 = new string[30, 2]
	{
		{ "国語", "[国語を選択]" },
		{ "数学", "[数学を選択]" },
		{ "社会", "[社会を選択]" },
		{ "英語", "[英語を選択]" },
		{ "理科", "[理科を選択]" },
		{ "音楽", "[音楽を選択]" },
		{ "美術", "[美術を選択または、美術部に所属]" },
		{ "体育", "[体育を選択]" },
		{ "技術", "[技術を選択]" },
		{ "家庭", "[家庭を選択]" },
		{ "道徳", "[道徳を選択]" },
		{ "野球", "[野球部に所属]" },
		{ "サッカー", "[サッカー部に所属]" },
		{ "テニス", "[テニス部に所属]" },
		{ "卓球", "[卓球部に所属]" },
		{ "陸上", "[陸上部に所属]" },
		{ "柔道", "[柔道部に所属]" },
		{ "水泳", "[水泳部に所属]" },
		{ "バレー", "[バレー部に所属]" },
		{ "バスケ", "[バスケ部に所属]" },
		{ "吹奏楽", "[吹奏楽部に所属]" },
		{ "演劇", "[演劇部に所属]" },
		{ "書道", "[書道部に所属]" },
		{ "帰宅", "[帰宅部に所属]" },
		{ "生徒会", "[生徒会執行部に所属]" },
		{ "漫画", "[漫画アニメ部に所属]" },
		{ "アニメ", "[漫画アニメ部に所属]" },
		{ "情報", "[情報処理部に所属]" },
		{ "軽音", "[軽音部に所属]" },
		{ "剣道", "[剣道部に所属]" }
	};

	/// <summary>
	/// 16 entries, and entry 0 is an empty string.
	/// </summary>
	public static string[] AchiveLinkList = new string[16]
	{
		"", "か", "が", "で", "と", "な", "に", "の", "は", "も",
		"や", "を", "から", "ほど", "より", "&"
	};

	/// <summary>
	/// Prefix of the per-title unlock key, for example "ACHIEVE_OPEN55" for row 55; a stored value
	/// of 1 means unlocked and a missing key reads as 0.
	/// </summary>
	private static string ACHIEVE_OPEN = "ACHIEVE_OPEN";

	/// <summary>
	/// Prefix of the per-type counter key, joined with the enum's number, for example
	/// "ACHIEVE_INT3" for ONLINE_BATTLE_WIN.
	/// </summary>
	private static string ACHIEVE_INT = "ACHIEVE_INT";

	/// <summary>
	/// Shared scratch value set by CheckIndexBase and read right after it, so it is valid only
	/// until the next CheckIndexBase call.
	/// </summary>
	private static int IndexBase = 0;

	/// <summary>
	/// Indices unlocked since the last clear, in unlock order. Load and Delete replace the list
	/// object, so a reference taken earlier keeps pointing at the old list.
	/// </summary>
	public static List<int> newAchieveList = new List<int>();

	/// <summary>
	/// Sets IndexBase to the first AchiveList row of the type's block; a value outside the enum
	/// matches no case and leaves the previous IndexBase in place.
	/// </summary>
	private static void CheckIndexBase(ACHIEVE_TYPE type)
	{
		switch (type)
		{
		case ACHIEVE_TYPE.ONLINE_BATTLE_NUM:
			IndexBase = 34;
			break;
		case ACHIEVE_TYPE.OPEN_RACKET:
			IndexBase = 29;
			break;
		case ACHIEVE_TYPE.CHALLENGE_AREA_CLEAR:
			IndexBase = 52;
			break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_WIN:
			IndexBase = 55;
			break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_LOSE:
			IndexBase = 66;
			break;
		}
	}

	/// <summary>新しく解放した称号フラグをチェック（残ってるものがあるならtrue）</summary>
	public static bool CheckNewAchieve()
	{
		bool result = false;
		// True when at least one unlocked index is still waiting in the list; an empty list gives
		// false.
		if (0 < newAchieveList.Count)
		{
			result = true;
		}
		return result;
	}

	/// <summary>新しく解放した称号フラグを保存</summary>
	public static void SaveNewAchieve()
	{
		// Writes the list as comma-joined text, for example [55, 92] becomes "55,92", and an empty
		// list stores an empty string.
		int[] arr = newAchieveList.ToArray();
		string[] arrString = new string[arr.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			arrString[i] = arr[i].ToString();
		}
		string result = string.Join(",", arrString);
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG", result);
	}

	/// <summary>新しく解放した称号フラグを読み込み</summary>
	public static void LoadNewAchieve()
	{
		// A missing key reads as empty, which is treated the same as a stored empty list.
		string result = PlayerPrefs.GetString("NEW_ACHIEVE_FLG", string.Empty);
		if (result == string.Empty)
		{
			newAchieveList = new List<int>();
			return;
		}
		// Reverses SaveNewAchieve: "55,92" splits into "55" and "92" and is parsed back into a
		// list.
		string[] tmpArr = result.Split(',');
		int[] arr = new int[tmpArr.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			// int.Parse throws FormatException on any piece that is not an integer, so the stored
			// text must come from SaveNewAchieve.
			arr[i] = int.Parse(tmpArr[i]);
		}
		newAchieveList = new List<int>(arr);
	}

	/// <summary>新しく解放した称号フラグを削除</summary>
	public static void DeleteNewAchieve()
	{
		// Clears both the in-memory list and the stored copy, so a later LoadNewAchieve also
		// returns an empty list.
		newAchieveList = new List<int>();
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG", string.Empty);
	}

	/// <summary>指定した称号を解放</summary>
	public static void OpenAchieve(int index, bool defaultFlg = false)
	{
		// Acts only on a locked title, so repeat calls neither write again nor queue the index
		// twice.
		if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index.ToString(), 0) == 0)
		{
			PlayerPrefs.SetInt(ACHIEVE_OPEN + index.ToString(), 1);
			// Default unlocks are recorded as open but are not queued as new.
			if (!defaultFlg)
			{
				newAchieveList.Add(index);
			}
		}
	}

	/// <summary>指定した称号が解放されているかをチェック</summary>
	public static bool CheckOpenAchieve(int index)
	{
		bool result = false;
		// Only a stored value of exactly 1 counts as unlocked; a missing key reads as 0.
		if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index.ToString(), 0) == 1)
		{
			result = true;
		}
		return result;
	}

	/// <summary>最初から解放するタイプの称号を解放</summary>
	public static void DefaultOpenAchieve()
	{
		// Row 0 is opened by the first loop below, so its state marks that the defaults have
		// already been applied and later calls return at once.
		if (CheckOpenAchieve(0))
		{
			return;
		}
		// Rows 0 to 28: the default-open part of AchiveTag0.
		for (int i = 0; i <= 28; i++)
		{
			OpenAchieve(i, true);
		}
		// Rows 43 to 51: the nine default-open rows at the start of AchiveTag1.
		for (int j = 43; j <= 51; j++)
		{
			OpenAchieve(j, true);
		}
		// Rows 73 to 91: all of AchiveTag2.
		for (int k = 73; k <= 91; k++)
		{
			OpenAchieve(k, true);
		}
		// Rows 140 to 194: the last 10 rows of AchiveTag3 and all 45 of AchiveTag4.
		for (int l = 140; l <= 194; l++)
		{
			OpenAchieve(l, true);
		}
	}

	/// <summary>テスト用、全部解放する</summary>
	public static void AllOpenAchieve()
	{
		// Length of a two-dimensional array counts every cell, so 226 rows × 2 columns = 452, and
		// halving it gives the 226 row indices. Each title not yet open is queued as new.
		for (int i = 0; i < AchiveList.Length / 2; i++)
		{
			OpenAchieve(i);
		}
	}

	/// <summary>指定したタイプの指定番目のを解放</summary>
	public static void OpenAchieveType(ACHIEVE_TYPE type, int index = 0)
	{
		// The offset is relative to the type's block, so OpenAchieveType(ONLINE_BATTLE_WIN, 2)
		// unlocks row 55 + 2 = 57. The offset is not checked against the block size, so a large
		// offset reaches rows of the next block.
		CheckIndexBase(type);
		index += IndexBase;
		// Like OpenAchieve, it unlocks only once, but it always queues the index as new.
		if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index.ToString(), 0) == 0)
		{
			PlayerPrefs.SetInt(ACHIEVE_OPEN + index.ToString(), 1);
			newAchieveList.Add(index);
		}
	}

	/// <summary>指定したタイプの指定番目のが解放されているかをチェック</summary>
	/// <returns>解放済みならtrue</returns>
	public static bool CheckOpenAchieveType(ACHIEVE_TYPE type, int index = 0)
	{
		// Uses the same offset arithmetic as OpenAchieveType, so a given type and offset check the
		// same row that it opens.
		CheckIndexBase(type);
		index += IndexBase;
		bool result = false;
		if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index.ToString(), 0) == 1)
		{
			result = true;
		}
		return result;
	}

	/// <summary>指定したタイプの値をセット</summary>
	public static void SetAchieveInt(ACHIEVE_TYPE type, int num)
	{
		CheckIndexBase(type);
		// Stores the value under the enum's number, not under an AchiveList row, and flushes
		// PlayerPrefs to storage at once.
		PlayerPrefs.SetInt(ACHIEVE_INT + (int)type, num);
		PlayerPrefs.Save();
	}

	/// <summary>指定したタイプの値をnum増やす</summary>
	public static void PlusAchieveInt(ACHIEVE_TYPE type, int num = 1)
	{
		CheckIndexBase(type);
		// A missing counter reads as 0, so the first PlusAchieveInt(type, 1) stores 1. The sum is
		// plain int addition and is then flushed.
		int num2 = PlayerPrefs.GetInt(ACHIEVE_INT + (int)type);
		num2 += num;
		PlayerPrefs.SetInt(ACHIEVE_INT + (int)type, num2);
		PlayerPrefs.Save();
	}

	/// <summary>指定したタイプの値を取得</summary>
	/// <returns>指定値</returns>
	public static int GetAchieveInt(ACHIEVE_TYPE type)
	{
		CheckIndexBase(type);
		// Returns 0 for a type whose counter was never written.
		return PlayerPrefs.GetInt(ACHIEVE_INT + (int)type);
	}

	/// <summary>引数の数をチェックして対応するインデックスを返す(対戦勝利数用)</summary>
	public static int CheckDefaultAchieveWinNum(int win)
	{
		// Starts at row 1 and keeps it when the win count is below 10, which is one of the
		// default-open rows. Otherwise the highest threshold reached picks the row, checked from
		// the top down.
		int index = 1;
		CheckIndexBase(ACHIEVE_TYPE.ONLINE_BATTLE_WIN);
		// IndexBase is 55 here, so 10000 or more wins gives row 65.
		if (win >= 10000)
		{
			index = IndexBase + 10;
		}
		else if (win >= 5000)
		{
			index = IndexBase + 9;
		}
		else if (win >= 3000)
		{
			index = IndexBase + 8;
		}
		else if (win >= 1000)
		{
			// 1000 to 2999 wins give row 62.
			index = IndexBase + 7;
		}
		else if (win >= 600)
		{
			// 600 to 999 wins give row 60, and the chain has no branch for row 61, so this method
			// never returns that row. For example, 750 wins returns 60.
			index = IndexBase + 5;
		}
		else if (win >= 300)
		{
			index = IndexBase + 4;
		}
		else if (win >= 100)
		{
			index = IndexBase + 3;
		}
		else if (win >= 60)
		{
			index = IndexBase + 2;
		}
		else if (win >= 30)
		{
			index = IndexBase + 1;
		}
		else if (win >= 10)
		{
			// 10 to 29 wins give row 55, the first row of the win block.
			index = IndexBase;
		}
		return index;
	}
}
