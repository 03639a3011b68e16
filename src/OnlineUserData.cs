/*
 * Holds one player's online profile fields, plus the static tables and PlayerPrefs helpers behind
 * achievements. AchiveList gives each achievement index a name and a requirement text. Unlock
 * state is stored per index under "ACHIEVE_OPEN" plus the index, and progress counters per
 * ACHIEVE_TYPE under "ACHIEVE_INT" plus the enum number. Typed calls turn a group-relative offset
 * into a global index through the shared IndexBase, which CheckIndexBase sets just before it is
 * read. Newly unlocked indices collect in newAchieveList in memory and reach PlayerPrefs only
 * through SaveNewAchieve; LoadNewAchieve replaces the list from the saved text.
 */
using UnityEngine;

public class OnlineUserData : MonoBehaviour
{
    // ユーザーネーム 
	public string name = null;
    public int penColor = 0;
    public int kindPen = 0;
    public string editEraser = null;

    // 性別
    public int gender = 0;

    // 年齢
    public int age = 0;

    // 得意教科
    public int subject = 0;

    // 部活動 
    public int club = 0;

    // 住所
    public int address = 0;

    // 戦績
    public int win = 0;
    public int lose = 0;
    public int draw = 0;

    // デフォルト戦術
    public int tactics = 0;

    // 実績
    public int achieve1 = 0;
    public int achieve2 = 0;

    public int achieveLink = 0;

    public int noBattle = 0;

    public static string[] GenderList = { "男", "女" };

    /// <summary>
    /// Eleven subjects, in the same order as AchiveList rows 195–205, so subject position n matches
    /// row 195 + n.
    /// </summary>
    public static string[] SubjectList = { "国語", "数学", "社会", "英語", "理科", "音楽", "美術", "体育", "技術", "家庭", "道徳" };

    /// <summary>
    /// Twenty clubs; AchiveList rows 206–225 cover them, with 漫画アニメ部 named by both rows 220 and 221
    /// and 美術部 appearing only in row 201's requirement text.
    /// </summary>
    public static string[] ClubList = { "野球部", "サッカー部", "テニス部", "卓球部", "陸上部", "柔道部", "水泳部", "バレー部", "バスケ部", "吹奏楽部", "美術部", "演劇部", "書道部", "帰宅部", "生徒会執行部", "漫画アニメ部", "情報処理部", "軽音部", "剣道部", "弓道部" };

    /// <summary>
    /// Same twenty names as ClubList in a different order, so a position in one is not a position
    /// in the other: 弓道部 is 19 in ClubList but 5 here.
    /// </summary>
    public static string[] ClubListSort = { "野球部", "サッカー部", "テニス部", "卓球部", "陸上部", "弓道部", "柔道部", "剣道部", "水泳部", "バレー部", "バスケ部", "吹奏楽部", "軽音部", "美術部", "演劇部", "書道部", "情報処理部", "漫画アニメ部", "帰宅部", "生徒会執行部" };

    /// <summary>
    /// Forty-eight entries in the same order as AchiveList rows 92–139, so address position n
    /// matches row 92 + n.
    /// </summary>
    public static string[] AddressList = { "北海道", "青森", "岩手", "宮城", "秋田", "山形", "福島", "茨城", "栃木", "群馬", "埼玉", "千葉", "東京", "神奈川", "新潟", "富山", "石川", "福井", "山梨", "長野", "岐阜", "静岡", "愛知", "三重", "滋賀", "京都", "大阪", "兵庫", "奈良", "和歌山", "鳥取", "島根", "岡山", "広島", "山口", "徳島", "香川", "愛媛", "高知", "福岡", "佐賀", "長崎", "熊本", "大分", "宮崎", "鹿児島", "沖縄", "海外" };

    public static string[] TacticsList = { "バランスよく戦おう！", "ガンガン攻めよう！", "慎重に対処！", "テクニックで翻弄！" };

    //実績の定義
    public static string[,] AchiveList = new string[,] {
        // 名前、説明文
        { "", "[最初から選択可]" }, // 0
        { "初心者", "[最初から選択可]" }, // 1
        { "小学生", "[最初から選択可]" }, // 2
        { "中学生", "[最初から選択可]" }, // 3
        { "高校生", "[最初から選択可]" }, // 4
        { "大学生", "[最初から選択可]" }, // 5
        { "社会人", "[最初から選択可]" }, //6
        { "無職", "[最初から選択可]" }, //7
        { "青年", "[最初から選択可]" }, //8
        { "中年", "[最初から選択可]" }, //9
        { "老人", "[最初から選択可]" }, //10
        { "少年", "[最初から選択可]" }, //11
        { "少女", "[最初から選択可]" }, //12
        { "男", "[最初から選択可]" }, //13
        { "女", "[最初から選択可]" }, //14
        { "お兄さん", "[最初から選択可]" }, //15
        { "お姉さん", "[最初から選択可]" }, //16
        { "おじさん", "[最初から選択可]" }, //17
        { "おばさん", "[最初から選択可]" }, //18
        { "紳士", "[最初から選択可]" }, //19
        { "淑女", "[最初から選択可]" }, //20
        { "王", "[最初から選択可]" }, //21
        { "姫", "[最初から選択可]" }, //22
        { "ヒーロー", "[最初から選択可]" }, //23
        { "ヒロイン", "[最初から選択可]" }, //24
        { "アイドル", "[最初から選択可]" }, //25
        { "友達", "[最初から選択可]" }, //26
        { "ライバル", "[最初から選択可]" },//27
        { "精霊", "[最初から選択可]" },//28
        { "かけだし", "[弓矢を5種類解放]" }, //29    
        { "ガキ大将", "[弓矢を10種類解放]" }, //30     
        { "コレクター", "[弓矢を15種類解放]" }, //31     
        { "マニア", "[弓矢を20種類解放]" }, //32     
        { "博士", "[弓矢を30種類解放]" }, //33
        { "見習い", "[全国遠征を10回行う]" }, //34 
        { "戦士", "[全国遠征を50回行う]" }, //35    
        { "隊長", "[全国遠征を100回行う]" }, //36    
        { "将軍", "[全国遠征を200回行う]" }, //37     
        { "勇者", "[全国遠征を500回行う]" }, //38     
        { "英雄", "[全国遠征を1000回行う]" }, //39     
        { "伝説", "[全国遠征を3000回行う]" }, //40     
        { "神", "[全国遠征を5000回行う]" }, //41  
        { "最高神", "[全国遠征を10000回行う]" }, //42 
        { "平凡", "[最初から選択可]" }, //43
        { "修行中", "[最初から選択可]" }, //44
        { "自称", "[最初から選択可]" }, //45   
        { "化身", "[最初から選択可]" }, //46  
        { "奇跡", "[最初から選択可]" }, //47 
        { "魔法", "[最初から選択可]" }, //48 
        { "永遠", "[最初から選択可]" }, //49           
        { "新米", "[最初から選択可]" }, //50      
        { "器用", "[最初から選択可]" }, //51
        { "先輩", "[チャレンジのエリア1を全クリア]" }, //52 
        { "腕利き", "[チャレンジのエリア2を全クリア]" }, //53      
        { "実力者", "[チャレンジのエリア3を全クリア]" }, //54  
        { "努力", "[全国遠征で10勝]" }, //55  
        { "常連", "[全国遠征で30勝]" }, //56   
        { "手練れ", "[全国遠征で60勝]" }, //57   
        { "百戦錬磨", "[全国遠征で100勝]" }, //58   
        { "豪傑", "[全国遠征で300勝]" }, //59   
        { "最強", "[全国遠征で600勝]" }, //60   
        { "ラッキー", "[全国遠征で777勝]" }, //61  
        { "一騎当千", "[全国遠征で1000勝]" }, //62  
        { "無敵", "[全国遠征で3000勝]" }, //63  
        { "天下無双", "[全国遠征で5000勝]" }, //64  
        { "古今万勝", "[全国遠征で10000勝]" }, //65
        { "逆境", "[全国遠征で10敗]" }, //66 
        { "不屈", "[全国遠征で30敗]" }, //67 
        { "闇", "[全国遠征で60敗]" }, //68 
        { "修羅", "[全国遠征で100敗]" }, //69 
        { "不死", "[全国遠征で300敗]" }, //70 
        { "ゾンビ", "[全国遠征で600敗]" }, //71 
        { "死神", "[全国遠征で1000敗]" }, //72
        { "強い", "[最初から選択可]" }, //73 
        { "弱い", "[最初から選択可]" }, //74  
        { "やさしい", "[最初から選択可]" }, //75  
        { "怖い", "[最初から選択可]" }, //76   
        { "かっこいい", "[最初から選択可]" }, //77  
        { "可愛い", "[最初から選択可]" }, //78  
        { "良い", "[最初から選択可]" }, //79  
        { "悪い", "[最初から選択可]" }, //80  
        { "速い", "[最初から選択可]" }, //81  
        { "遅い", "[最初から選択可]" }, //82
        { "明るい", "[最初から選択可]" }, //83 
        { "暗い", "[最初から選択可]" }, //84  
        { "好き", "[最初から選択可]" }, //85 
        { "楽しい", "[最初から選択可]" }, //86  
        { "すごい", "[最初から選択可]" }, //87  
        { "めずらしい", "[最初から選択可]" }, //88
        { "危ない", "[最初から選択可]" }, //89  
        { "怪しい", "[最初から選択可]" }, //90
        { "恐ろしい", "[最初から選択可]" }, //91
        { "北海道", "[北海道を選択]" }, //92
        { "青森", "[青森を選択]" }, //93
        { "岩手", "[岩手を選択]" }, //94
        { "宮城", "[宮城を選択]" }, //95
        { "秋田", "[秋田を選択]" }, //96
        { "山形", "[山形を選択]" }, //97
        { "福島", "[福島を選択]" }, //98
        { "茨城", "[茨城を選択]" }, //99
        { "栃木", "[栃木を選択]" }, //100
        { "群馬", "[群馬を選択]" }, //101
        { "埼玉", "[埼玉を選択]" }, //102
        { "千葉", "[千葉を選択]" }, //103
        { "東京", "[東京を選択]" }, //104
        { "神奈川", "[神奈川を選択]" }, //105
        { "新潟", "[新潟を選択]" }, //106
        { "富山", "[富山を選択]" }, //107
        { "石川", "[石川を選択]" }, //108
        { "福井", "[福井を選択]" }, //109
        { "山梨", "[山梨を選択]" }, //110
        { "長野", "[長野を選択]" }, //111
        { "岐阜", "[岐阜を選択]" }, //112
        { "静岡", "[静岡を選択]" }, //113
        { "愛知", "[愛知を選択]" }, //114
        { "三重", "[三重を選択]" }, //115
        { "滋賀", "[滋賀を選択]" }, //116
        { "京都", "[京都を選択]" }, //117
        { "大阪", "[大阪を選択]" }, //118
        { "兵庫", "[兵庫を選択]" }, //119
        { "奈良", "[奈良を選択]" }, //120
        { "和歌山", "[和歌山を選択]" }, //121
        { "鳥取", "[鳥取を選択]" }, //122
        { "島根", "[島根を選択]" }, //123
        { "岡山", "[岡山を選択]" }, //124
        { "広島", "[広島を選択]" }, //125
        { "山口", "[山口を選択]" }, //126
        { "徳島", "[徳島を選択]" }, //127
        { "香川", "[香川を選択]" }, //128
        { "愛媛", "[愛媛を選択]" }, //129
        { "高知", "[高知を選択]" }, //130
        { "福岡", "[福岡を選択]" }, //131
        { "佐賀", "[佐賀を選択]" }, //132
        { "長崎", "[長崎を選択]" }, //133
        { "熊本", "[熊本を選択]" }, //134
        { "大分", "[大分を選択]" }, //135
        { "宮崎", "[宮崎を選択]" }, //136
        { "鹿児島", "[鹿児島を選択]" }, //137
        { "沖縄", "[沖縄を選択]" }, //138
        { "海外", "[海外を選択]" }, //139
        { "日本", "[最初から選択可]" }, //140
        { "世界", "[最初から選択可]" }, //141
        { "魔界", "[最初から選択可]" }, //142
        { "異世界", "[最初から選択可]" }, //143
        { "地上", "[最初から選択可]" }, //144
        { "海", "[最初から選択可]" }, //145
        { "空", "[最初から選択可]" }, //146
        { "山", "[最初から選択可]" }, //147
        { "森", "[最初から選択可]" }, //148
        { "町", "[最初から選択可]" }, //149
        { "弓", "[最初から選択可]" }, //150 
        { "矢", "[最初から選択可]" }, //151
        { "射", "[最初から選択可]" }, //152
        { "的中", "[最初から選択可]" }, //153
        { "残心", "[最初から選択可]" }, //154
        { "和", "[最初から選択可]" }, //155
        { "極", "[最初から選択可]" }, //156
        { "心技体", "[最初から選択可]" }, //157
        { "一射入魂", "[最初から選択可]" }, //158
        { "精神統一", "[最初から選択可]" }, //159
        { "射手", "[最初から選択可]" }, //160
        { "狩人", "[最初から選択可]" }, //161
        { "師範", "[最初から選択可]" }, //162
        { "凄腕", "[最初から選択可]" }, //163
        { "名人", "[最初から選択可]" }, //164
        { "達人", "[最初から選択可]" }, //165
        { "弓聖", "[最初から選択可]" }, //166
        { "黄金", "[最初から選択可]" }, //167
        { "プラチナ", "[最初から選択可]" }, //168
        { "世代", "[最初から選択可]" }, //169
        { "手", "[最初から選択可]" }, //170
        { "足", "[最初から選択可]" }, //171
        { "右手", "[最初から選択可]" }, //172
        { "左手", "[最初から選択可]" }, //173
        { "使い", "[最初から選択可]" }, //174
        { "申し子", "[最初から選択可]" }, //175
        { "ゴールデン", "[最初から選択可]" }, //176
        { "太陽", "[最初から選択可]" }, //177
        { "アジア", "[最初から選択可]" }, //178
        { "ジャパン", "[最初から選択可]" }, //179
        { "リアル", "[最初から選択可]" }, //180
        { "ミラクル", "[最初から選択可]" }, //181
        { "稀代", "[最初から選択可]" }, //182
        { "王子様", "[最初から選択可]" }, //183
        { "皇帝", "[最初から選択可]" }, //184
        { "貴公子", "[最初から選択可]" }, //185
        { "魔術師", "[最初から選択可]" }, //186
        { "妖精", "[最初から選択可]" }, //187
        { "巨人", "[最初から選択可]" }, //188
        { "サイボーグ", "[最初から選択可]" }, //189
        { "悪魔", "[最初から選択可]" }, //190
        { "至宝", "[最初から選択可]" }, //191
        { "赤い", "[最初から選択可]" }, //192
        { "黒い", "[最初から選択可]" }, //193
        { "白い", "[最初から選択可]" }, //194
        { "国語", "[国語を選択]" }, //195
        { "数学", "[数学を選択]" }, //196
        { "社会", "[社会を選択]" }, //197
        { "英語", "[英語を選択]" }, //198
        { "理科", "[理科を選択]" }, //199
        { "音楽", "[音楽を選択]" }, //200
        { "美術", "[美術を選択または、美術部に所属]" }, //201
        { "体育", "[体育を選択]" }, //202
        { "技術", "[技術を選択]" }, //203
        { "家庭", "[家庭を選択]" }, //204
        { "道徳", "[道徳を選択]" }, //205 
        { "野球", "[野球部に所属]" }, //206
        { "サッカー", "[サッカー部に所属]" }, //207
        { "テニス", "[テニス部に所属]" }, //208
        { "卓球", "[卓球部に所属]" }, //209
        { "陸上", "[陸上部に所属]" }, //210
        { "柔道", "[柔道部に所属]" }, //211
        { "水泳", "[水泳部に所属]" }, //212
        { "バレー", "[バレー部に所属]" }, //213
        { "バスケ", "[バスケ部に所属]" }, //214
        { "吹奏楽", "[吹奏楽部に所属]" }, //215
        { "演劇", "[演劇部に所属]" }, //216
        { "書道", "[書道部に所属]" }, //217
        { "帰宅", "[帰宅部に所属]" }, //218
        { "生徒会", "[生徒会執行部に所属]" }, //219
        { "漫画", "[漫画アニメ部に所属]" }, //220
        { "アニメ", "[漫画アニメ部に所属]" }, //221
        { "情報", "[情報処理部に所属]" }, //222
        { "軽音", "[軽音部に所属]" }, //223
        { "剣道", "[剣道部に所属]" }, //224
        { "弓道", "[弓道部に所属]" } //225
    };

    //実績の定義
    public static string[,] AchiveTag0 = new string[,] {
        // 名前、説明文
        { "", "[最初から選択可]" }, // 0
        { "初心者", "[最初から選択可]" }, // 1
        { "小学生", "[最初から選択可]" }, // 2
        { "中学生", "[最初から選択可]" }, // 3
        { "高校生", "[最初から選択可]" }, // 4
        { "大学生", "[最初から選択可]" }, // 5
        { "社会人", "[最初から選択可]" }, //6
        { "無職", "[最初から選択可]" }, //7
        { "青年", "[最初から選択可]" }, //8
        { "中年", "[最初から選択可]" }, //9
        { "老人", "[最初から選択可]" }, //10
        { "少年", "[最初から選択可]" }, //11
        { "少女", "[最初から選択可]" }, //12
        { "男", "[最初から選択可]" }, //13
        { "女", "[最初から選択可]" }, //14
        { "お兄さん", "[最初から選択可]" }, //15
        { "お姉さん", "[最初から選択可]" }, //16
        { "おじさん", "[最初から選択可]" }, //17
        { "おばさん", "[最初から選択可]" }, //18
        { "紳士", "[最初から選択可]" }, //19
        { "淑女", "[最初から選択可]" }, //20
        { "王", "[最初から選択可]" }, //21
        { "姫", "[最初から選択可]" }, //22
        { "ヒーロー", "[最初から選択可]" }, //23
        { "ヒロイン", "[最初から選択可]" }, //24
        { "アイドル", "[最初から選択可]" }, //25
        { "友達", "[最初から選択可]" }, //26
        { "ライバル", "[最初から選択可]" },//27
        { "精霊", "[最初から選択可]" },//28
        { "かけだし", "[弓矢を5種類解放]" }, //29    
        { "ガキ大将", "[弓矢を10種類解放]" }, //30     
        { "コレクター", "[弓矢を15種類解放]" }, //31     
        { "マニア", "[弓矢を20種類解放]" }, //32     
        { "博士", "[弓矢を30種類解放]" }, //33
        { "見習い", "[全国遠征を10回行う]" }, //34 
        { "戦士", "[全国遠征を50回行う]" }, //35    
        { "隊長", "[全国遠征を100回行う]" }, //36    
        { "将軍", "[全国遠征を200回行う]" }, //37     
        { "勇者", "[全国遠征を500回行う]" }, //38     
        { "英雄", "[全国遠征を1000回行う]" }, //39     
        { "伝説", "[全国遠征を3000回行う]" }, //40     
        { "神", "[全国遠征を5000回行う]" }, //41  
        { "最高神", "[全国遠征を10000回行う]" }, //42 
    };

    /// <summary>
    /// AchiveTag0 to AchiveTag5 repeat consecutive slices of AchiveList, so a row's position in a
    /// tag array is not its achievement index. The index is the row plus the slice's first index
    /// (0, 43, 73, 92, 150, 195); row 0 here is index 43. Edits to AchiveList need matching edits
    /// in these arrays.
    /// </summary>
    public static string[,] AchiveTag1 = new string[,] {
        { "平凡", "[最初から選択可]" }, //43
        { "修行中", "[最初から選択可]" }, //44
        { "自称", "[最初から選択可]" }, //45   
        { "化身", "[最初から選択可]" }, //46  
        { "奇跡", "[最初から選択可]" }, //47 
        { "魔法", "[最初から選択可]" }, //48 
        { "永遠", "[最初から選択可]" }, //49           
        { "新米", "[最初から選択可]" }, //50      
        { "器用", "[最初から選択可]" }, //51
        { "先輩", "[チャレンジのエリア1を全クリア]" }, //52 
        { "腕利き", "[チャレンジのエリア2を全クリア]" }, //53      
        { "実力者", "[チャレンジのエリア3を全クリア]" }, //54  
        { "努力", "[全国遠征で10勝]" }, //55  
        { "常連", "[全国遠征で30勝]" }, //56   
        { "手練れ", "[全国遠征で60勝]" }, //57   
        { "百戦錬磨", "[全国遠征で100勝]" }, //58   
        { "豪傑", "[全国遠征で300勝]" }, //59   
        { "最強", "[全国遠征で600勝]" }, //60   
        { "ラッキー", "[全国遠征で777勝]" }, //61  
        { "一騎当千", "[全国遠征で1000勝]" }, //62  
        { "無敵", "[全国遠征で3000勝]" }, //63  
        { "天下無双", "[全国遠征で5000勝]" }, //64  
        { "古今万勝", "[全国遠征で10000勝]" }, //65
        { "逆境", "[全国遠征で10敗]" }, //66 
        { "不屈", "[全国遠征で30敗]" }, //67 
        { "闇", "[全国遠征で60敗]" }, //68 
        { "修羅", "[全国遠征で100敗]" }, //69 
        { "不死", "[全国遠征で300敗]" }, //70 
        { "ゾンビ", "[全国遠征で600敗]" }, //71 
        { "死神", "[全国遠征で1000敗]" }, //72	
    };

    /// <summary>
    /// Rows 73–91, all opened by DefaultOpenAchieve.
    /// </summary>
    public static string[,] AchiveTag2 = new string[,] {
        { "強い", "[最初から選択可]" }, //73 
        { "弱い", "[最初から選択可]" }, //74  
        { "やさしい", "[最初から選択可]" }, //75  
        { "怖い", "[最初から選択可]" }, //76   
        { "かっこいい", "[最初から選択可]" }, //77  
        { "可愛い", "[最初から選択可]" }, //78  
        { "良い", "[最初から選択可]" }, //79  
        { "悪い", "[最初から選択可]" }, //80  
        { "速い", "[最初から選択可]" }, //81  
        { "遅い", "[最初から選択可]" }, //82
        { "明るい", "[最初から選択可]" }, //83 
        { "暗い", "[最初から選択可]" }, //84  
        { "好き", "[最初から選択可]" }, //85 
        { "楽しい", "[最初から選択可]" }, //86  
        { "すごい", "[最初から選択可]" }, //87  
        { "めずらしい", "[最初から選択可]" }, //88
        { "危ない", "[最初から選択可]" }, //89  
        { "怪しい", "[最初から選択可]" }, //90
        { "恐ろしい", "[最初から選択可]" }, //91
    };

    /// <summary>
    /// Rows 92–149: 92–139 follow AddressList order, and 140–149 are opened by DefaultOpenAchieve.
    /// </summary>
    public static string[,] AchiveTag3 = new string[,] {
        { "北海道", "[北海道を選択]" }, //92
        { "青森", "[青森を選択]" }, //93
        { "岩手", "[岩手を選択]" }, //94
        { "宮城", "[宮城を選択]" }, //95
        { "秋田", "[秋田を選択]" }, //96
        { "山形", "[山形を選択]" }, //97
        { "福島", "[福島を選択]" }, //98
        { "茨城", "[茨城を選択]" }, //99
        { "栃木", "[栃木を選択]" }, //100
        { "群馬", "[群馬を選択]" }, //101
        { "埼玉", "[埼玉を選択]" }, //102
        { "千葉", "[千葉を選択]" }, //103
        { "東京", "[東京を選択]" }, //104
        { "神奈川", "[神奈川を選択]" }, //105
        { "新潟", "[新潟を選択]" }, //106
        { "富山", "[富山を選択]" }, //107
        { "石川", "[石川を選択]" }, //108
        { "福井", "[福井を選択]" }, //109
        { "山梨", "[山梨を選択]" }, //110
        { "長野", "[長野を選択]" }, //111
        { "岐阜", "[岐阜を選択]" }, //112
        { "静岡", "[静岡を選択]" }, //113
        { "愛知", "[愛知を選択]" }, //114
        { "三重", "[三重を選択]" }, //115
        { "滋賀", "[滋賀を選択]" }, //116
        { "京都", "[京都を選択]" }, //117
        { "大阪", "[大阪を選択]" }, //118
        { "兵庫", "[兵庫を選択]" }, //119
        { "奈良", "[奈良を選択]" }, //120
        { "和歌山", "[和歌山を選択]" }, //121
        { "鳥取", "[鳥取を選択]" }, //122
        { "島根", "[島根を選択]" }, //123
        { "岡山", "[岡山を選択]" }, //124
        { "広島", "[広島を選択]" }, //125
        { "山口", "[山口を選択]" }, //126
        { "徳島", "[徳島を選択]" }, //127
        { "香川", "[香川を選択]" }, //128
        { "愛媛", "[愛媛を選択]" }, //129
        { "高知", "[高知を選択]" }, //130
        { "福岡", "[福岡を選択]" }, //131
        { "佐賀", "[佐賀を選択]" }, //132
        { "長崎", "[長崎を選択]" }, //133
        { "熊本", "[熊本を選択]" }, //134
        { "大分", "[大分を選択]" }, //135
        { "宮崎", "[宮崎を選択]" }, //136
        { "鹿児島", "[鹿児島を選択]" }, //137
        { "沖縄", "[沖縄を選択]" }, //138
        { "海外", "[海外を選択]" }, //139
        { "日本", "[最初から選択可]" }, //140
        { "世界", "[最初から選択可]" }, //141
        { "魔界", "[最初から選択可]" }, //142
        { "異世界", "[最初から選択可]" }, //143
        { "地上", "[最初から選択可]" }, //144
        { "海", "[最初から選択可]" }, //145
        { "空", "[最初から選択可]" }, //146
        { "山", "[最初から選択可]" }, //147
        { "森", "[最初から選択可]" }, //148
        { "町", "[最初から選択可]" }, //149
    };

    /// <summary>
    /// Rows 150–194, all opened by the last loop of DefaultOpenAchieve.
    /// </summary>
    public static string[,] AchiveTag4 = new string[,] {
        { "弓", "[最初から選択可]" }, //150 
        { "矢", "[最初から選択可]" }, //151
        { "射", "[最初から選択可]" }, //152
        { "的中", "[最初から選択可]" }, //153
        { "残心", "[最初から選択可]" }, //154
        { "和", "[最初から選択可]" }, //155
        { "極", "[最初から選択可]" }, //156
        { "心技体", "[最初から選択可]" }, //157
        { "一射入魂", "[最初から選択可]" }, //158
        { "精神統一", "[最初から選択可]" }, //159
        { "射手", "[最初から選択可]" }, //160
        { "狩人", "[最初から選択可]" }, //161
        { "師範", "[最初から選択可]" }, //162
        { "凄腕", "[最初から選択可]" }, //163
        { "名人", "[最初から選択可]" }, //164
        { "達人", "[最初から選択可]" }, //165
        { "弓聖", "[最初から選択可]" }, //166
        { "黄金", "[最初から選択可]" }, //167
        { "プラチナ", "[最初から選択可]" }, //168
        { "世代", "[最初から選択可]" }, //169
        { "手", "[最初から選択可]" }, //170
        { "足", "[最初から選択可]" }, //171
        { "右手", "[最初から選択可]" }, //172
        { "左手", "[最初から選択可]" }, //173
        { "使い", "[最初から選択可]" }, //174
        { "申し子", "[最初から選択可]" }, //175
        { "ゴールデン", "[最初から選択可]" }, //176
        { "太陽", "[最初から選択可]" }, //177
        { "アジア", "[最初から選択可]" }, //178
        { "ジャパン", "[最初から選択可]" }, //179
        { "リアル", "[最初から選択可]" }, //180
        { "ミラクル", "[最初から選択可]" }, //181
        { "稀代", "[最初から選択可]" }, //182
        { "王子様", "[最初から選択可]" }, //183
        { "皇帝", "[最初から選択可]" }, //184
        { "貴公子", "[最初から選択可]" }, //185
        { "魔術師", "[最初から選択可]" }, //186
        { "妖精", "[最初から選択可]" }, //187
        { "巨人", "[最初から選択可]" }, //188
        { "サイボーグ", "[最初から選択可]" }, //189
        { "悪魔", "[最初から選択可]" }, //190
        { "至宝", "[最初から選択可]" }, //191
        { "赤い", "[最初から選択可]" }, //192
        { "黒い", "[最初から選択可]" }, //193
        { "白い", "[最初から選択可]" }, //194

    };

    /// <summary>
    /// Rows 195–225: 195–205 follow SubjectList order and 206–225 cover the clubs.
    /// </summary>
    public static string[,] AchiveTag5 = new string[,] {
        { "国語", "[国語を選択]" }, //195
        { "数学", "[数学を選択]" }, //196
        { "社会", "[社会を選択]" }, //197
        { "英語", "[英語を選択]" }, //198
        { "理科", "[理科を選択]" }, //199
        { "音楽", "[音楽を選択]" }, //200
        { "美術", "[美術を選択または、美術部に所属]" }, //201
        { "体育", "[体育を選択]" }, //202
        { "技術", "[技術を選択]" }, //203
        { "家庭", "[家庭を選択]" }, //204
        { "道徳", "[道徳を選択]" }, //205 
        { "野球", "[野球部に所属]" }, //206
        { "サッカー", "[サッカー部に所属]" }, //207
        { "テニス", "[テニス部に所属]" }, //208
        { "卓球", "[卓球部に所属]" }, //209
        { "陸上", "[陸上部に所属]" }, //210
        { "柔道", "[柔道部に所属]" }, //211
        { "水泳", "[水泳部に所属]" }, //212
        { "バレー", "[バレー部に所属]" }, //213
        { "バスケ", "[バスケ部に所属]" }, //214
        { "吹奏楽", "[吹奏楽部に所属]" }, //215
        { "演劇", "[演劇部に所属]" }, //216
        { "書道", "[書道部に所属]" }, //217
        { "帰宅", "[帰宅部に所属]" }, //218
        { "生徒会", "[生徒会執行部に所属]" }, //219
        { "漫画", "[漫画アニメ部に所属]" }, //220
        { "アニメ", "[漫画アニメ部に所属]" }, //221
        { "情報", "[情報処理部に所属]" }, //222
        { "軽音", "[軽音部に所属]" }, //223
        { "剣道", "[剣道部に所属]" }, //224
        { "弓道", "[弓道部に所属]" } //225
    };

    //実績をつなぐ文字の定義
    public static string[] AchiveLinkList = new string[] {
        "", "か", "が", "で", "と", "な", "に", "の", "は", "も", "や", "を",
        "から", "ほど", "より", "&"
    };

    //解放状態をPlayerPrefsに保存するキー
    private static string ACHIEVE_OPEN = "ACHIEVE_OPEN";

    //実績解除情報を保存するキー
    private static string ACHIEVE_INT = "ACHIEVE_INT";

    /// <summary>
    /// The numeric values (OPEN_BALL 0 through ONLINE_BATTLE_LOSE 4) form the counter keys;
    /// ONLINE_BATTLE_WIN, for example, saves under "ACHIEVE_INT3". Reordering or inserting members
    /// therefore moves stored counters to other keys.
    /// </summary>
    public enum ACHIEVE_TYPE
    {
        OPEN_BALL,
        ONLINE_BATTLE_NUM,
        CHALLENGE_AREA_CLEAR,
        ONLINE_BATTLE_WIN,
        ONLINE_BATTLE_LOSE
    }

    //インデックス
    private static int IndexBase = 0;

    //「NEW」付きの実績リスト
    public static System.Collections.Generic.List<int> newAchieveList = new System.Collections.Generic.List<int>();

    //実績タイプごとのインデックスの基準をセット
    static void CheckIndexBase(ACHIEVE_TYPE type)
    {
        // Sets the static IndexBase that every typed helper shares. The value stays until the next
        // call, so callers read it directly after calling. Group ranges: OPEN_BALL 29–33,
        // ONLINE_BATTLE_NUM 34–42, CHALLENGE_AREA_CLEAR 52–54, ONLINE_BATTLE_WIN 55–65,
        // ONLINE_BATTLE_LOSE 66–72. The five cases cover every member; any other value leaves the
        // previous base in place.
        switch (type)
        {
            case ACHIEVE_TYPE.OPEN_BALL:
                IndexBase = 29;
                break;

            case ACHIEVE_TYPE.ONLINE_BATTLE_NUM:
                IndexBase = 34;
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

    //「NEW」付きの実績があるかをチェック
    public static bool CheckNewAchieve()
    {
        // True while newAchieveList has any entry, whether added by OpenAchieve or OpenAchieveType
        // in this session or restored by LoadNewAchieve.
        bool flg = false;

        if (newAchieveList.Count > 0)
        {
            flg = true;
        }

        return flg;
    }

    //新しく開放した実績を「NEW」付きにして保存
    public static void SaveNewAchieve()
    {
        // Writes the list as comma-separated text: [52, 55] becomes "52,55", and an empty list
        // becomes the empty string, which LoadNewAchieve reads back as an empty list. Unlike
        // SetAchieveInt, this does not call PlayerPrefs.Save.
        int[] io_answers = newAchieveList.ToArray();
        
        string[] wk = new string[io_answers.Length];
        for (int i = 0; i < io_answers.Length; i++)
        {
            wk[i] = io_answers[i].ToString();
        }
        
        string str_answers = string.Join(",", wk);

        PlayerPrefs.SetString("NEW_ACHIEVE_FLG", str_answers);
    }

    //「NEW」付きの実績情報を取得
    public static void LoadNewAchieve()
    {
        //「New」付きの実績
        string saveString = PlayerPrefs.GetString("NEW_ACHIEVE_FLG", string.Empty);

        // A missing key also yields the empty-string default, so a first run starts with an empty
        // list.
        if (saveString == string.Empty)
        {
            newAchieveList = new System.Collections.Generic.List<int>();
        }
        else
        {
            // Splits on commas and parses each piece, so "52,55" gives [52, 55]. A piece that is
            // not an integer makes int.Parse throw FormatException before the assignment below,
            // leaving the previous list in place.
            string[] newStr = saveString.Split(new char[] { ',' });

            int[] newInt = new int[newStr.Length];
            for (int i = 0; i < newInt.Length; i++)
            {
                newInt[i] = int.Parse(newStr[i]);
            }

            newAchieveList = new System.Collections.Generic.List<int>(newInt);
        }
    }

    /// <summary>
    /// Clears the in-memory list and stores the same empty text that SaveNewAchieve writes for an
    /// empty list.
    /// </summary>
    public static void DeleteNewAchieve()
    {
        newAchieveList = new System.Collections.Generic.List<int>();

        PlayerPrefs.SetString("NEW_ACHIEVE_FLG", string.Empty);
    }
    
    //実績を開放
    public static void OpenAchieve(int index, bool defaultFlg = false)
    {
        // The flag lives under "ACHIEVE_OPEN" plus the index, for example "ACHIEVE_OPEN52", and a
        // missing key reads as 0 (closed). Only a first unlock writes the flag and adds to
        // newAchieveList, so repeated calls never add the same index twice. The list change stays
        // in memory until SaveNewAchieve runs.
        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 0)
        {
            PlayerPrefs.SetInt(ACHIEVE_OPEN + index, 1);

            //デフォルト開放でなければ「NEW」付きにする
            if (!defaultFlg)
            {
                newAchieveList.Add(index);
            }
        }
    }

    //実績の開放をチェック
    public static bool CheckOpenAchieve(int index)
    {
        bool flg = false;
        
        // Only a stored 1 counts as open; any other value, including a missing key, is closed.
        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 1)
        {
            flg = true;
        }

        return flg;
    }

    /// <summary>
    /// The four loops unlock exactly the rows whose requirement reads [最初から選択可] (0–28, 43–51,
    /// 73–91, 140–194). They pass defaultFlg, so none of these rows is marked NEW.
    /// </summary>
    public static void DefaultOpenAchieve()
    {
        // Index 0 is opened by the first loop, so it serves as the done marker and later calls
        // return at once.
        if (CheckOpenAchieve(0))
        {
            return;
        }

        //最初から開放されている実績
        for (int i = 0; i <= 28; i++)
        {
            OpenAchieve(i, true);
        }

        //最初から開放されている実績
        for (int i = 43; i <= 51; i++)
        {
            OpenAchieve(i, true);
        }

        //最初から開放されているタグ実績
        for (int i = 73; i <= 91; i++)
        {
            OpenAchieve(i, true);
        }

        //最初から開放されているタグ実績
        for (int i = 140; i <= 194; i++)
        {
            OpenAchieve(i, true);
        }
    }

    //全ての実績を開放
    public static void AllOpenAchieve()
    {
        // AchiveList is two-dimensional with two columns, so Length counts both columns and Length
        // / 2 is the row count: 226 rows give 452 / 2 = 226. No defaultFlg is passed, so every
        // index not yet open is added to newAchieveList.
        for (int i = 0; i < AchiveList.Length / 2; i++)
        {
            OpenAchieve(i);
        }
    }

    /// <summary>
    /// index is an offset inside the type's group: ONLINE_BATTLE_WIN with index 2 opens 57. A first
    /// unlock is always marked NEW here. The offset is not checked against the group size, so
    /// callers keep it within the ranges listed at CheckIndexBase; OPEN_BALL with 5 would land on
    /// 34.
    /// </summary>
    public static void OpenAchieveType(ACHIEVE_TYPE type, int index = 0)
    {
        CheckIndexBase(type);

        index += IndexBase;

        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 0)
        {
            PlayerPrefs.SetInt(ACHIEVE_OPEN + index, 1);
            newAchieveList.Add(index);
        }
    }

    /// <summary>
    /// Uses the same offset mapping as OpenAchieveType: CHALLENGE_AREA_CLEAR with index 1 checks
    /// 53. Only a stored 1 counts as open.
    /// </summary>
    public static bool CheckOpenAchieveType(ACHIEVE_TYPE type, int index = 0)
    {
        CheckIndexBase(type);

        index += IndexBase;

        bool flg = false;

        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 1)
        {
            flg = true;
        }

        return flg;
    }

    /// <summary>
    /// The counter key uses the enum number, not IndexBase, so the CheckIndexBase call only changes
    /// the shared base. The value is overwritten and written out at once with PlayerPrefs.Save.
    /// </summary>
    public static void SetAchieveInt(ACHIEVE_TYPE type, int num)
    {
        CheckIndexBase(type);

        PlayerPrefs.SetInt(ACHIEVE_INT + (int)type, num);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads, adds and writes back the same key. A missing key starts at 0, so the first call with
    /// the default num of 1 stores 1; a negative num lowers the counter.
    /// </summary>
    public static void PlusAchieveInt(ACHIEVE_TYPE type, int num = 1)
    {
        CheckIndexBase(type);

        int getnum = PlayerPrefs.GetInt(ACHIEVE_INT + (int)type, 0);

        getnum += num;

        PlayerPrefs.SetInt(ACHIEVE_INT + (int)type, getnum);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 for a counter that was never set.
    /// </summary>
    public static int GetAchieveInt(ACHIEVE_TYPE type)
    {
        CheckIndexBase(type);

        return PlayerPrefs.GetInt(ACHIEVE_INT + (int)type, 0);
    }


    //通常の実績にある時はそのインデックスを返す
    public static int CheckDefaultAchieveWinNum(int win)
    {
        //戻り値のデフォルトを持っておく
        int ret = 1;

        // Checks thresholds from the highest down and takes the first match, with base 55: 10000
        // gives 65, 1000 gives 62, 800 gives 60 (the 600 branch covers 600–999), 60 gives 57 and
        // 10 gives 55. Row 61 is never returned, and below 10 the default row 1 comes back.
        // IndexBase keeps the win group's base afterwards.
        CheckIndexBase(ACHIEVE_TYPE.ONLINE_BATTLE_WIN);

        //ここに数値と見合った実績インデックスをセットしていきます
        if (win >= 10000)
        {
            ret = IndexBase + 10;
        }
        else if (win >= 5000)
        {
            ret = IndexBase + 9;
        }
        else if (win >= 3000)
        {
            ret = IndexBase + 8;
        }
        else if (win >= 1000)
        {
            ret = IndexBase + 7;
        }
        else if (win >= 600)
        {
            ret = IndexBase + 5;
        }
        else if (win >= 300)
        {
            ret = IndexBase + 4;
        }
        else if (win >= 100)
        {
            ret = IndexBase + 3;
        }
        else if (win >= 60)
        {
            ret = IndexBase + 2;
        }
        else if (win >= 30)
        {
            ret = IndexBase + 1;
        }
        else if (win >= 10)
        {
            ret = IndexBase;
        }

        return ret;
    }
}
