/*
 * Tracks stage progress for six sections of stages at three difficulty levels and saves it to
 * ObscuredPrefs and, when the user is logged in, to the server. StageInit turns each section's
 * saved ';'-separated clear string into an in-memory grid, pads it to the current stage count and
 * rebuilds the string. StageClear runs when a stage ends: it unlocks the next stage through
 * AddUserMaxStage, then marks the played cell through UpdateStageClear, which writes the grid back
 * out as a string. The select fields hold the stage being played, and they must be set before
 * StageClear runs. Stage names and hints come from per-language arrays indexed by the stage's
 * position across all 43 stages.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageManager : Singleton<StageManager>
{
    // 아래 숫자는 각 구간의 스테이지 수
    public const int GRASS = 8;
    /// <summary>
    /// The stage counts set the column width of each section's clear grid and reward tables. They
    /// also set how many ';' entries a section's clear string holds per level.
    /// </summary>
    public const int DESERT = 8;
    public const int JUNGLE = 8;
    public const int LAVA = 8;
    public const int ICE = 6;
    public const int CHAOS = 5;
    /// <summary>
    /// Equals the sum of the section counts, 8+8+8+8+6+5 = 43, which is also the length of every
    /// name and hint array below. Changing a section count means changing this value and those
    /// arrays to match.
    /// </summary>
    public const int TOTAL = 43;

    private AppInfomation _appInfo;
    /// <summary>
    /// _user.login gates the server calls in StageClear, SetStageClear and UpdateStageClear. The
    /// SetStageInfo call at the end of StageInit runs without that check.
    /// </summary>
    private User _user;
    private Manager _manager;

    // 결과 확인, 다른 스테이지 플레이를 위한 값 저장
    // 최근 플레이한 스테이지 결과 값을 가짐(전체 플레이시 갱신됨)
    // Stage.cs의 SelectStage()에서 할당
    // Result.cs의 2, 3번 버튼에서 사용
    private Level _selectLevel;

    // 최근 플레이한 스테이지를 idx로 가짐
    private int _selectStage;

    // 최근 플레이한 스테이지를 스테이지 idx로 가짐
    // _selectStage를 섹션별로 가짐
    private int _selectLocalStage;

    /// <summary>
    /// Starts as Section.None, so SetSelectSection must be called before StageClear, because
    /// StageClear uses it to index the per-section arrays.
    /// </summary>
    private Section _selectSection = Section.None;

    // 유저 최대 스테이지
    private ObscuredInt[] _userMaxStage = new ObscuredInt[6];

    // Chapter1.cs 에서 섹션이랑 난이도에 따른 스테이지 위치를 idx로 가짐
    // 2차원 배열이였으나 효율적인 서버 처리를 위해 스트링으로 변경
    private ObscuredString[] _userStageClear = new ObscuredString[6];

    // 스테이지 클리어의 3차원 배열 (ex: grass(섹션), easy(난이도), 스테이지 인덱스, 스테이지 클리어 여부)
    private ObscuredInt[,] _stageClearGrass = new ObscuredInt[3, GRASS];
    /// <summary>
    /// Each grid is [level row, stage column], with three rows, one per Level cast to int, and one
    /// column per stage in the section. A zero cell means not cleared and any nonzero value counts
    /// as cleared: UpdateStageClear writes 1 and CheatMode writes 2. The string form lists row 0,
    /// then row 1, then row 2.
    /// </summary>
    private ObscuredInt[,] _stageClearDesert = new ObscuredInt[3, DESERT];
    private ObscuredInt[,] _stageClearJungle = new ObscuredInt[3, JUNGLE];
    private ObscuredInt[,] _stageClearLava = new ObscuredInt[3, LAVA];
    private ObscuredInt[,] _stageClearIce = new ObscuredInt[3, ICE];
    private ObscuredInt[,] _stageClearChaos = new ObscuredInt[3, CHAOS];

    // 스테이지 클리어 보상 인덱스를 0부터 사용
    // 1차원 배열 값이 3차원으로 확장되어 스테이지 클리어시 해당 위치의 스테이지 클리어 보상을 얻도록 변경
    public readonly ObscuredInt[,] stageClearRewardGrass = new ObscuredInt[,]
    {
        {5, 6, 7, 8, 9, 10, 11, 12},
        {6, 7, 8, 9, 10, 11, 12, 13}, 
        {7, 8, 9, 10, 11, 12, 13, 14}
    };

    /// <summary>
    /// Every reward table follows base + row + column, and the base rises by 2 per section: Grass
    /// 5, Desert 7, Jungle 9, Lava 11, Ice 13, Chaos 15. For example, Desert row 2, column 7 is 7 +
    /// 2 + 7 = 16, and Chaos row 2, column 4 is 15 + 2 + 4 = 21.
    /// </summary>
    public readonly ObscuredInt[,] stageClearRewardDesert = new ObscuredInt[,]
    {
        {7, 8, 9, 10, 11, 12, 13, 14},
        {8, 9, 10, 11, 12, 13, 14, 15}, 
        {9, 10, 11, 12, 13, 14, 15, 16}
    };

    public readonly ObscuredInt[,] stageClearRewardJungle = new ObscuredInt[,]
    {
        {9, 10, 11, 12, 13, 14, 15, 16},
        {10, 11, 12, 13, 14, 15, 16, 17}, 
        {11, 12, 13, 14, 15, 16, 17, 18}
    };

    public readonly ObscuredInt[,] stageClearRewardLava = new ObscuredInt[,]
    {
        {11, 12, 13, 14, 15, 16, 17, 18},
        {12, 13, 14, 15, 16, 17, 18, 19}, 
        {13, 14, 15, 16, 17, 18, 19, 20}
    };

    public readonly ObscuredInt[,] stageClearRewardIce = new ObscuredInt[,]
    {
        {13, 14, 15, 16, 17, 18},
        {14, 15, 16, 17, 18, 19}, 
        {15, 16, 17, 18, 19, 20}
    };

    public readonly ObscuredInt[,] stageClearRewardChaos = new ObscuredInt[,]
    {
        {15, 16, 17, 18, 19},
        {16, 17, 18, 19, 20}, 
        {17, 18, 19, 20, 21}
    };

    /// <summary>
    /// These mirror the clear grids but hold the reward value from the matching reward table for
    /// each cleared cell and 0 elsewhere. StageInit fills them for cells stored as exactly 1, and
    /// UpdateStageClear fills them on a first clear. SetStageClear does not touch them.
    /// </summary>
    public ObscuredInt[,] stageClearCumulativeRewardGrass = new ObscuredInt[3, GRASS];
    public ObscuredInt[,] stageClearCumulativeRewardDesert = new ObscuredInt[3, DESERT];
    public ObscuredInt[,] stageClearCumulativeRewardJungle = new ObscuredInt[3, JUNGLE];
    public ObscuredInt[,] stageClearCumulativeRewardLava = new ObscuredInt[3, LAVA];
    public ObscuredInt[,] stageClearCumulativeRewardIce = new ObscuredInt[3, ICE];
    public ObscuredInt[,] stageClearCumulativeRewardChaos = new ObscuredInt[3, CHAOS];

    #region Localization
    /// <summary>
    /// Keys are CountryCode names, so lookups must use CountryCode.ToString(). Awake adds the four
    /// languages, and a code with no entry falls back to the USA arrays in the getters.
    /// </summary>
    private Dictionary<string, string[]> stageNames = new Dictionary<string, string[]>();
    private Dictionary<string, string[]> stageHints = new Dictionary<string, string[]>();

    /// <summary>
    /// Entries are in section order, so with the current counts Desert's first stage is index 8,
    /// Jungle 16, Lava 24, Ice 32 and Chaos 38. The getters take this global index, not a
    /// section-local one.
    /// </summary>
    private string[] stageName_K = {
                                       // 1 GRASS
                                       "여정의 시작",
                                       "숲속의 작은 샘",
                                       "폭포수",
                                       "고지",
                                       "내리막 길",
                                       "숲의 감옥",
                                       "세갈래 길",
                                       "깊은 저수지",
                                       // 2 DESERT
                                       "사막의 골렘",
                                       "수호자",
                                       "어지러운 탑",
                                       "골렘친구",
                                       "쌍둥이 길",
                                       "하늘 여행",
                                       "오아시스",
                                       "마지막 더위",
                                       // 3 JUNGLE
                                       "펭귄 정글",
                                       "가로막힌 언덕",
                                       "늪지대",
                                       "편한 함정",
                                       "오르막 길",
                                       "화풀이",
                                       "종종걸음",
                                       "펭귄부족",
                                       // 4 LAVA
                                       "뜨거운 우정",
                                       "해바라기",
                                       "용암산",
                                       "붉은 용",
                                       "화산 도마뱀",
                                       "붉은수염고래",
                                       "구출과 탈출",
                                       "육상선수",
                                       // 5 ICE
                                       "그림자 친구",
                                       "차가운 펭귄",
                                       "스키점프대",
                                       "하얀 봉우리",
                                       "눈 꽃송이",
                                       "화난 설인",
                                       // 6 CHAOS
                                       "마지막 혼돈",
                                       "거대한 미로",
                                       "수화",
                                       "무량대수",
                                       "izzle"
                                   };

    private string[] stageName_J = {
                                       // 1 GRASS
                                       "旅の始まり",
                                       "林の小さな泉",
                                       "滝",
                                       "高地",
                                       "下り坂",
                                       "森の監獄",
                                       "分かれ道",
                                       "深い貯水池",
                                       // 2 DESERT
                                       "砂漠のゴーレム",
                                       "守護者",
                                       "砂漠の塔",
                                       "友達ゴーレム",
                                       "双子道",
                                       "空中旅行",
                                       "オアシス",
                                       "最後の猛暑日",
                                       // 3 JUNGLE
                                       "ペンギンジャングル",
                                       "行き止まりの丘",
                                       "沼地",
                                       "簡単な罠",
                                       "上り坂",
                                       "和解",
                                       "テクテク歩き",
                                       "ペンギン不足",
                                       // 4 LAVA
                                       "熱い友情",
                                       "ヒマワリ",
                                       "溶岩山",
                                       "赤い龍",
                                       "火山トカゲ",
                                       "赤ヒゲクジラ",
                                       "救出と脱出",
                                       "陸上選手",
                                       // 5 ICE
                                       "影の友達",
                                       "冷たいペンギン",
                                       "スキージャンプ台",
                                       "白い峰",
                                       "雪の花房",
                                       "怒りの雪男",
                                       // 6 CHAOS
                                       "最後の混沌",
                                       "巨大迷路",
                                       "水と火",
                                       "無量大数",
                                       "izzle"
                                   };

    /// <summary>
    /// This is the array the name getters fall back to when the requested language's lookup throws.
    /// </summary>
    private string[] stageName_U = {
                                       // 1 GRASS
                                       "The beginning of the journey",
                                       "The small forest spring",
                                       "The waterfall",
                                       "The highland",
                                       "The downhill road",
                                       "The forest prison",
                                       "The 3-way intersection",
                                       "The deep reservoir",
                                       // 2 DESERT
                                       "Golem of the desert",
                                       "A guardian",
                                       "A Dizzy tower",
                                       "My Friend Golem",
                                       "Twin path",
                                       "Sky trip",
                                       "Oasis",
                                       "The last heat wave",
                                       // 3 JUNGLE
                                       "Jungle of penguins",
                                       "Obstructed hill",
                                       "Swamps",
                                       "Easy  trap",
                                       "Uphill road",
                                       "Venting anger",
                                       "Scurry",
                                       "lack of penguins",
                                       // 4 LAVA
                                       "Strong friendship",
                                       "Sunflower",
                                       "Lava Mountain",
                                       "Red Dragon",
                                       "Volcano Lizards",
                                       "Red Fin Whale",
                                       "Rescue and Escape",
                                       "Sprinter",
                                       // 5 ICE
                                       "A shadow friend",
                                       "Cold Penguin",
                                       "Ski jumping",
                                       "White peaks",
                                       "Snow flower",
                                       "Abominable snowman",
                                       // 6 CHAOS
                                       "Last chaos",
                                       "A huge maze",
                                       "Water and fire",
                                       "Infinite algebra",
                                       "izzle"
                                   };
    
    private string[] stageName_C = {
                                       // 1 GRASS
                                       "旅程的开始",
                                       "森林里的小泉",
                                       "瀑布",
                                       "高地",
                                       "下坡路",
                                       "森林的监狱",
                                       "三岔路",
                                       "深的蓄水池",
                                       // 2 DESERT
                                       "沙漠的傀儡",
                                       "守护者",
                                       "眩晕的塔",
                                       "傀儡朋友",
                                       "双胞胎路",
                                       "天空旅行",
                                       "绿洲",
                                       "最后的暑热",
                                       // 3 JUNGLE
                                       "企鹅的丛林",
                                       "被阻隔的丘陵",
                                       "沼泽地",
                                       "舒服的陷阱",
                                       "上坡路",
                                       "出气筒",
                                       "碎步",
                                       "企鹅部落",
                                       // 4 LAVA
                                       "灼热的友情",
                                       "向日葵",
                                       "熔岩山",
                                       "赤龙",
                                       "火山蜥蜴",
                                       "赤须鲸",
                                       "救援和逃生",
                                       "田径选手",
                                       // 5 ICE
                                       "影子朋友",
                                       "冰冷的企鹅",
                                       "滑雪跳台",
                                       "白色山峰",
                                       "雪花",
                                       "愤怒的雪人",
                                       // 6 CHAOS
                                       "最后的混沌",
                                       "巨大的迷宫",
                                       "水火",
                                       "无量大数",
                                       "izzle"
                                   };
    
    /// <summary>
    /// The hint arrays use the same 43-entry global order as the name arrays, so a hint index
    /// matches the name index for the same stage.
    /// </summary>
    private string[] stageHint_K = {
                                       // 1 GRASS
                                       "안내에 따라 초원미로를 탈출하세요",
                                       "안내에따라 초원미로를 탈출하세요",
                                       "잉크샘은 여러 곳에 있어요",
                                       "포탈은 항상 열어두고 다녀야해요",
                                       "포탈을 열고 상자를 이동시켜보세요",
                                       "포탈과 잉크통 위치를 잘 파악해야 해요",
                                       "물에 잉크가 있으면 상자를 옮길 수 있어요",
                                       "물은 잉크가 없어지기 전에 빨리 건너야 해요",
                                       // 2 DESERT
                                       "안내에 따라 사막미로를 탈출하세요",
                                       "골렘이 길을 막고 있어서 불을 꺼야 해요",
                                       "포탈 위치를 외워두는 것도 좋아요",
                                       "골렘 때문에 포탈이 필요해요",
                                       "물의 제단 위치를 잘 찾아봐야 해요",
                                       "점핑블록은 스와이프로 타이밍을 잘 맞춰야해요",
                                       "포탈의 짝을 꼭 맞추세요",
                                       "골렘은 중요한 위치를 막고있어요",
                                       // 3 JUNGLE
                                       "안내에 따라 정글미로를 탈출하세요",
                                       "경찰펭귄은 어디로 갈지 아무도 몰라요",
                                       "늪에서는 속도가 느려져요",
                                       "컨베이어 벨트에 타면 끝날 때까지 내리지 못해요",
                                       "워프는 상자로 가릴 수 있어요",
                                       "상자를 가져와야 통과할 수 있어요",
                                       "들키면 큰일나요",
                                       "가운데 펭귄은 일정하게 돌아다녀요",
                                       // 4 LAVA
                                       "안내에 따라 화산미로를 탈출하세요",
                                       "금 간 박스는 밟으면 떨어집니다. 조심하세요",
                                       "용암에 잉크를 뿌리고 빠르게 건너보세요",
                                       "상자는 신중하게 밀어야 해요",
                                       "덕춘이를 이용해서 컨베이어 벨트를 건너보세요",
                                       "펭귄이 막고 있어 어렵다면 다른 길을 찾아보세요",
                                       "컨베이어 벨트는 잘 보고 가야해요",
                                       "멈추면 위험할 수 있어요 계속 달려요",
                                       // 5 ICE
                                       "안내에 따라 얼음미로를 탈출하세요",
                                       "차례차례 잉크를 뿌려보세요",
                                       "펭귄의 시선을 끌어보세요",
                                       "상자를 둘이서 밀면 더 쉬워져요",
                                       "따로따로 가면 한곳에서 만나요",
                                       "맵 곳곳에는 막혀있는 블록을 지울 수 있는 보이지않는 바닥이 있어요",
                                       // 6 CHAOS
                                       "상자를 다 이용해야지 쉽게 지나갈 수 있어요",
                                       "용암 줄기 두 곳의 잉크를 다 풀어야지 지나갈 수 있어요",
                                       "잉크길과 펭귄이 오는 타이밍을 잘 봐야해요",
                                       "포탈의 짝과 위치를 꼭 확인하면서 진행해야 해요",
                                       "거의 다 왔습니다"
                                   };

    private string[] stageHint_J = {
                                       // 1 GRASS
                                       "案内にそって草原迷路を\n脱出して下さい。",
                                       "案内にそって草原迷路を脱出して下さい。",
                                       "インクの泉は色んな場所にあります。",
                                       "ポータルはいつも開けて移動して下さい。",
                                       "ポータルを開けて箱を移動させて下さい。",
                                       "ポータルとインク入れの位置をよく把握しなければいけません。",
                                       "水の上にインクがあれば箱を運ぶ事が出来ます。",
                                       "水の上のインクが無くなる前に早く渡らなければいけません。",
                                       // 2 DESERT
                                       "案内にそって砂漠迷路を\n脱出して下さい。",
                                       "ゴーレムが道を塞いでいるので火を消さなければいけません。",
                                       "ポータルの位置を覚えるのも良いでしょう。",
                                       "ゴーレムがいるのでポータルが必要です。",
                                       "水の祭壇の位置を良く確認しなければいけません。",
                                       "ジャンピングブロックはスワイプでタイミングを合わせなければいけません。",
                                       "ポータルのペアをよく合わして下さい。",
                                       "ゴーレムは重要な位置を守っています。",
                                       // 3 JUNGLE
                                       "案内にそってジャングル迷路を\n脱出して下さい。",
                                       "警察ペンギンはランダムに移動し、\nどこにいくか分かりません。",
                                       "沼では移動が遅くなります。",
                                       "ベルトコンベアーに乗ると最後まで降りる事ができません。",
                                       "ワープは箱で防ぐ事が出来ます。",
                                       "箱を持ってこないと通れません。",
                                       "バレたら大変です。",
                                       "中間のペンギンは動きにパターンがあります。",
                                       // 4 LAVA
                                       "案内にそって火山迷路を\n脱出して下さい。",
                                       "ヒビが入ったブロックは踏んだら落ちてしまします。注意して下さい。",
                                       "溶岩にインクを塗って早く渡って下さい。",
                                       "箱は慎重に押さないといけません。",
                                       "タクアンを利用してベルトコンベアーを渡って下さい。",
                                       "ペンギンのせいで難しければ違う道を探してみてください。",
                                       "ベルトコンベアーをよく見て進んで下さい。",
                                       "止まったら危ないですよ。走り抜けて下さい。",
                                       // 5 ICE
                                       "案内にそって氷の迷路を\n脱出して下さい。",
                                       "インクをドンドン塗って進んで下さい。",
                                       "ペンギンの視線に注意して下さい。",
                                       "箱を二人で運べば簡単ですよ。",
                                       "別々に行ってもまた会えるでしょう。",
                                       "マップのあちこちに邪魔なブロックを消せる見えないブロックがあります。",
                                       // 6 CHAOS
                                       "箱を全部使えば楽に通れますよ。",
                                       "溶岩の柱二つのインクをクリアしないと通れません。",
                                       "インクの道とペンギンが来るタイミングをよく見ないといけません。",
                                       "ポータルのペアの位置をよく確認して進まなければいけません。",
                                       "さぁ、ラストスパートです。"
                                   };

    private string[] stageHint_U = {
                                       // 1 GRASS
                                       "Follow the instructions to escape the grasslands maze.",
                                       "Follow the instructions to escape the grasslands maze.",
                                       "Ink springs are in many different places.",
                                       "Always leave portal open.",
                                       "Open the portal and move the box around.",
                                       "Be aware of the locations of the portal and ink spring.",
                                       "If there's ink on the water, you can move box.",
                                       "Must cross the water before the ink runs out.",
                                       // 2 DESERT
                                       "Follow the instructions to escape the dessert maze.",
                                       "Put the fire out since the golem is standing in the way.",
                                       "It's good to memorize the portal location.",
                                       "You need a portal because of the golem.",
                                       "Look carefully for the Water Altar.",
                                       "Swiping the jumping block has timed precisely.",
                                       "You must match the correct portals.",
                                       "The golem is blocking the crucial path.",
                                       // 3 JUNGLE
                                       "Follow the instructions to escape the jungle maze.",
                                       "Nobody knows where police penguin go.",
                                       "Speed slows down in swamps.",
                                       "Once you get on the conveyor belt, you can't get off untill the ends.",
                                       "You can hide warps with wooden crates.",
                                       "You need a box to go through.",
                                       "You'll be in trouble if you're seen.",
                                       "The penguin in the middle moves in set pattern.",
                                       // 4 LAVA
                                       "Follow the instructions to escape the volcano maze.",
                                       "Don't stay on cracked blocks! You will fall! Be careful",
                                       "Sprinkle ink on lava and cross quickly.",
                                       "Have to push wooden crates carefully.",
                                       "Use Duckchun to cross the conveyor belt",
                                       "If a penguin is in the way, find an alternative route.",
                                       "Be careful when you cross the conveyor belt.",
                                       "It can be dangerous when you stop, so keep running.",
                                       // 5 ICE
                                       "Follow the instructions to escape the ice maze.",
                                       "Spray ink the proper order",
                                       "Try to attract the penguin's attention",
                                       "It's easier when push wooden crates together",
                                       "If you go separately, you will meet again later.",
                                       "There are several places on map where invisible blocks are able to erase blocks that are in the way.",
                                       // 6 CHAOS
                                       "You must use all of the wooden crates to get through easily.",
                                       "You have to spray the ink in two parts of the lava stream to pass through.",
                                       "Watch the penguin and carefully time the creation of the ink road.",
                                       "Check the area of matching portal.",
                                       "You're almost there."
                                   };

    private string[] stageHint_C = {
                                       // 1 GRASS
                                       "请根据引导逃出草原迷宫",
                                       "请根据引导逃出草原迷宫",
                                       "许多地方有墨水泉",
                                       "传送门需要一直开着",
                                       "请打开传送门移动箱子",
                                       "需要准确掌握传送门和墨水桶的位置",
                                       "水里如果有墨水就可以移动箱子",
                                       "请在水中的墨水干掉之前通过",
                                       // 2 DESERT
                                       "请根据引导逃出沙漠迷宫",
                                       "由于傀儡挡住了路,所以需要灭掉火",
                                       "牢记传送门的位子比较好",
                                       "由于傀儡所以需要传送门",
                                       "要在水中找好祭坛的位置",
                                       "跳跃板块需要配合好拖拽的时机",
                                       "要给传送门配好对",
                                       "傀儡挡住了重要的位置",
                                       // 3 JUNGLE
                                       "请根据引导逃出丛林迷宫",
                                       "没人知道警察企鹅要去哪里",
                                       "在沼泽里速度会变慢",
                                       "上了传送带后到结束为止不能下来",
                                       "瞬移可以用箱子盖住",
                                       "把箱子拿来后才能通过",
                                       "如果被逮到会出大事",
                                       "中间的企鹅以一定的模式移动",
                                       // 4 LAVA
                                       "请根据引导逃出火山迷宫",
                                       "踩到裂开的箱子会掉下去,要小心",
                                       "请在熔岩上洒墨水后快速通过",
                                       "要慎重的推箱子",
                                       "请利用小黄通过传送带",
                                       "如果企鹅挡住了路很难通过,请选择其他的路",
                                       "要看好传送带",
                                       "停下来会很危险,别停继续跑",
                                       // 5 ICE
                                       "根据引导逃出冰迷宫",
                                       "请依次洒墨水",
                                       "请吸引一下企鹅的视线",
                                       "两个人推箱子会更容易些",
                                       "如果分开走会在一个地方相遇",
                                       "地图的各个地方有可以擦掉堵住的板块的看不见的板块",
                                       // 6 CHAOS
                                       "利用全部的箱子才可能轻松过关",
                                       "要融化熔岩干两处的墨水才能通过",
                                       "要准确把握墨水路和企鹅来的时机",
                                       "一定要确认传送门的位子和配对进行游戏",
                                       "马上就到了"
                                   };
    #endregion

    /// <summary>
    /// Fetches the other singletons, registers the four languages' name and hint arrays, and
    /// restores the last chosen difficulty.
    /// </summary>
    void Awake()
    {
        _appInfo = Singleton<AppInfomation>.Instance;
        _user = Singleton<User>.Instance;
        _manager = Singleton<Manager>.Instance;

        // Dictionary.Add throws on a duplicate key, so each CountryCode may be registered only
        // once.
        stageNames.Add(CountryCode.Korea.ToString(), stageName_K);
        stageNames.Add(CountryCode.Japan.ToString(), stageName_J);
        stageNames.Add(CountryCode.USA.ToString(), stageName_U);
        stageNames.Add(CountryCode.China.ToString(), stageName_C);

        stageHints.Add(CountryCode.Korea.ToString(), stageHint_K);
        stageHints.Add(CountryCode.Japan.ToString(), stageHint_J);
        stageHints.Add(CountryCode.USA.ToString(), stageHint_U);
        stageHints.Add(CountryCode.China.ToString(), stageHint_C);

        // On the first run there is no saved difficulty, so 0 is stored and EASY is used. Later
        // runs cast the stored int back to Level.
        if (!ObscuredPrefs.HasKey("SelectLevel"))
        {
            ObscuredPrefs.SetInt("SelectLevel", 0);
            _selectLevel = Level.EASY;
        }
        else
        {
            _selectLevel = (Level)ObscuredPrefs.GetInt("SelectLevel");
        }
    }

    /// <summary>
    /// Deletes the saved max-stage and clear-string keys for every section from Grass up to, but
    /// not including, Section.COUNT. It leaves the in-memory arrays unchanged.
    /// </summary>
    private void Clear()
    {
        // Steps through the Section enum by value, so it relies on the enum members from Grass to
        // COUNT being consecutive.
        for (Section i = Section.Grass; i < Section.COUNT; ++i)
        {
            ObscuredPrefs.DeleteKey("MaxStage" + i.ToString());
            ObscuredPrefs.DeleteKey("StageClear" + i.ToString());
        }
    }

    /// <summary>
    /// Reads whatever _userMaxStage and _userStageClear already hold, so to restore progress
    /// SetUserMaxStage and SetUserStageClear must run first. Each section is handled the same way:
    /// an empty string becomes all zeros, while a saved string is parsed into the grid, has its
    /// rewards restored, is padded to the section's stage count and is written back.
    /// </summary>
    public void StageInit()
    {
        // 스테이지 정보를 로컬에서 불러오든 서버에서 받아오든 첫 메인 씬을 로드하고 StageInit()가 호출되어서
        // 아래 코드로 스테이지 정보를 최신화 할 수 있음.
        // 아래보시다시피 하드코딩으로 구현

        #region Grass Stage
        // 최대 스테이지
        if ((int) _userMaxStage[0] == 0)
        {
            // Only Grass gets a floor of 1 here. Other sections stay at 0 until AddUserMaxStage
            // rolls over into them after the section before them is completed.
            _userMaxStage[0] = 1;
        }


        if (_userStageClear[0] == null || _userStageClear[0] == string.Empty)
        {
            // A null or empty string means no saved progress, so the grid is zeroed and a string
            // of 3 × GRASS = 24 zero entries is built.
            StringBuilder clear = new StringBuilder();

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < GRASS; ++stage)
                {
                    _stageClearGrass[level, stage] = 0;
                    clear.Append("0;");
                }
            }
            // Dropping the last character removes the trailing ';', so 24 appends of "0;" leave
            // "0;0;…;0" with 24 entries and 23 separators.
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[0] = clear.ToString();
        }
        else
        {
            StringBuilder clear = new StringBuilder();

            // ToString turns the ObscuredString back into plain text before it is split on ';'.
            string[] str = _userStageClear[0].ToString().Split(';');
            // The entry count divided by 3 gives the number of stages saved per level. A 24-entry
            // string gives 8, and a 21-entry string from a 7-stage Grass gives 7. The saved string
            // must not hold more than 3 × GRASS entries, or the column index overruns
            // _stageClearGrass.
            int stageLength = str.Length / 3; // 원래 스테이지 클리어의 마지막 인덱스는 2인데, 3으로 나눈 이유는 아래의 반복문에서 사용하기 위함

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < stageLength; ++stage)
                {
                    // Entries are stored one level after another, so the cell for (level, stage)
                    // sits at stage + stageLength × level. With stageLength 8, level 2, stage 3 is
                    // entry 19. Convert.ToInt32 throws FormatException if an entry is not a
                    // number.
                    int temp = System.Convert.ToInt32(str[stage + (stageLength * level)]);
                    _stageClearGrass[level, stage] = temp;
                    clear.Append(temp);
                    clear.Append(';');

                    // Only the value 1 restores the reward. Any other nonzero value, such as the 2
                    // that CheatMode writes, leaves the cumulative reward at 0.
                    if (temp == 1)
                        stageClearCumulativeRewardGrass[level, stage] = stageClearRewardGrass[level, stage];
                    else stageClearCumulativeRewardGrass[level, stage] = 0;
                }

                // When the saved string has fewer stages than GRASS, the missing columns in this
                // row are zeroed and "0;" entries are added. The rebuilt string therefore always
                // has GRASS entries per level, in the same row order.
                if (stageLength < GRASS)
                {
                    for (int stage = stageLength; stage < GRASS; ++stage)
                    {
                        _stageClearGrass[level, stage] = 0;
                        clear.Append("0;");
                    }
                }
            }
            // The rebuilt, padded string replaces the stored one, so a later save writes the full
            // width.
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[0] = clear.ToString();

            // When the player had unlocked every saved stage and the section has grown, the max
            // stage moves onto the first new stage. For example, with 7 stages saved, a max of 7
            // and GRASS at 8, the max becomes 8. Saved strings of zero length in stages are
            // excluded by the stageLength > 0 test.
            if (_userMaxStage[0] == stageLength && stageLength < GRASS && stageLength > 0)
            {
                _userMaxStage[0]++;
            }
        }
        #endregion

        #region Desert Stage
        // This is the same procedure as Grass with DESERT as the width, except that a 0 max stage
        // is not raised to 1 here.
        if (_userStageClear[1] == null || _userStageClear[1] == string.Empty)
        {
            StringBuilder clear = new StringBuilder();

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < DESERT; ++stage)
                {
                    _stageClearDesert[level, stage] = 0;
                    clear.Append("0;");
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[1] = clear.ToString();
        }
        else
        {
            StringBuilder clear = new StringBuilder();

            string[] str = _userStageClear[1].ToString().Split(';');
            int stageLength = str.Length / 3;

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < stageLength; ++stage)
                {
                    int temp = System.Convert.ToInt32(str[stage + (stageLength * level)]);
                    _stageClearDesert[level, stage] = temp;
                    clear.Append(temp);
                    clear.Append(';');

                    if (temp == 1)
                        stageClearCumulativeRewardDesert[level, stage] = stageClearRewardDesert[level, stage];
                    else stageClearCumulativeRewardDesert[level, stage] = 0;
                }

                if (stageLength < DESERT)
                {
                    for (int stage = stageLength; stage < DESERT; ++stage)
                    {
                        _stageClearDesert[level, stage] = 0;
                        clear.Append("0;");
                    }
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[1] = clear.ToString();

            if (_userMaxStage[1] == stageLength && stageLength < DESERT && stageLength > 0)
            {
                _userMaxStage[1]++;
            }
        }
        #endregion

        #region Jungle Stage
        // This is the same procedure as Grass with JUNGLE as the width and index 2, again without
        // the max-stage floor.
        if (_userStageClear[2] == null || _userStageClear[2] == string.Empty)
        {
            StringBuilder clear = new StringBuilder();

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < JUNGLE; ++stage)
                {
                    _stageClearJungle[level, stage] = 0;
                    clear.Append("0;");
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[2] = clear.ToString();
        }
        else
        {
            StringBuilder clear = new StringBuilder();

            string[] str = _userStageClear[2].ToString().Split(';');
            int stageLength = str.Length / 3;

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < stageLength; ++stage)
                {
                    int temp = System.Convert.ToInt32(str[stage + (stageLength * level)]);
                    _stageClearJungle[level, stage] = temp;
                    clear.Append(temp);
                    clear.Append(';');

                    if (temp == 1)
                        stageClearCumulativeRewardJungle[level, stage] = stageClearRewardJungle[level, stage];
                    else stageClearCumulativeRewardJungle[level, stage] = 0;
                }

                if (stageLength < JUNGLE)
                {
                    for (int stage = stageLength; stage < JUNGLE; ++stage)
                    {
                        _stageClearJungle[level, stage] = 0;
                        clear.Append("0;");
                    }
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[2] = clear.ToString();

            if (_userMaxStage[2] == stageLength && stageLength < JUNGLE && stageLength > 0)
            {
                _userMaxStage[2]++;
            }
        }
        #endregion

        #region Lava Stage
        // This is the same procedure as Grass with LAVA as the width and index 3.
        if (_userStageClear[3] == null || _userStageClear[3] == string.Empty)
        {
            StringBuilder clear = new StringBuilder();

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < LAVA; ++stage)
                {
                    _stageClearLava[level, stage] = 0;
                    clear.Append("0;");
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[3] = clear.ToString();
        }
        else
        {
            StringBuilder clear = new StringBuilder();

            string[] str = _userStageClear[3].ToString().Split(';');
            int stageLength = str.Length / 3;

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < stageLength; ++stage)
                {
                    int temp = System.Convert.ToInt32(str[stage + (stageLength * level)]);
                    _stageClearLava[level, stage] = temp;
                    clear.Append(temp);
                    clear.Append(';');

                    if (temp == 1)
                        stageClearCumulativeRewardLava[level, stage] = stageClearRewardLava[level, stage];
                    else stageClearCumulativeRewardLava[level, stage] = 0;
                }

                if (stageLength < LAVA)
                {
                    for (int stage = stageLength; stage < LAVA; ++stage)
                    {
                        _stageClearLava[level, stage] = 0;
                        clear.Append("0;");
                    }
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[3] = clear.ToString();

            if (_userMaxStage[3] == stageLength && stageLength < LAVA && stageLength > 0)
            {
                _userMaxStage[3]++;
            }
        }
        #endregion

        #region Ice Stage
        // This is the same procedure as Grass with ICE as the width and index 4. Its reward table
        // has 6 columns, which matches ICE.
        if (_userStageClear[4] == null || _userStageClear[4] == string.Empty)
        {
            StringBuilder clear = new StringBuilder();

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < ICE; ++stage)
                {
                    _stageClearIce[level, stage] = 0;
                    clear.Append("0;");
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[4] = clear.ToString();
        }
        else
        {
            StringBuilder clear = new StringBuilder();

            string[] str = _userStageClear[4].ToString().Split(';');
            int stageLength = str.Length / 3;

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < stageLength; ++stage)
                {
                    int temp = System.Convert.ToInt32(str[stage + (stageLength * level)]);
                    _stageClearIce[level, stage] = temp;
                    clear.Append(temp);
                    clear.Append(';');

                    if (temp == 1)
                        stageClearCumulativeRewardIce[level, stage] = stageClearRewardIce[level, stage];
                    else stageClearCumulativeRewardIce[level, stage] = 0;
                }

                if (stageLength < ICE)
                {
                    for (int stage = stageLength; stage < ICE; ++stage)
                    {
                        _stageClearIce[level, stage] = 0;
                        clear.Append("0;");
                    }
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[4] = clear.ToString();

            if (_userMaxStage[4] == stageLength && stageLength < ICE && stageLength > 0)
            {
                _userMaxStage[4]++;
            }
        }
        #endregion

        #region Chaos Stage
        // This is the same procedure as Grass with CHAOS as the width and index 5. Its reward
        // table has 5 columns, which matches CHAOS.
        if (_userStageClear[5] == null || _userStageClear[5] == string.Empty)
        {
            StringBuilder clear = new StringBuilder();

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < CHAOS; ++stage)
                {
                    _stageClearChaos[level, stage] = 0;
                    clear.Append("0;");
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[5] = clear.ToString();
        }
        else
        {
            StringBuilder clear = new StringBuilder();

            string[] str = _userStageClear[5].ToString().Split(';');
            int stageLength = str.Length / 3;

            for (int level = 0; level < 3; ++level)
            {
                for (int stage = 0; stage < stageLength; ++stage)
                {
                    int temp = System.Convert.ToInt32(str[stage + (stageLength * level)]);
                    _stageClearChaos[level, stage] = temp;
                    clear.Append(temp);
                    clear.Append(';');
                    if (temp == 1)
                        stageClearCumulativeRewardChaos[level, stage] = stageClearRewardChaos[level, stage];
                    else stageClearCumulativeRewardChaos[level, stage] = 0;
                }

                if (stageLength < CHAOS)
                {
                    for (int stage = stageLength; stage < CHAOS; ++stage)
                    {
                        _stageClearChaos[level, stage] = 0;
                        clear.Append("0;");
                    }
                }
            }
            clear = clear.Remove(clear.Length - 1, 1);
            _userStageClear[5] = clear.ToString();

            if (_userMaxStage[5] == stageLength && stageLength < CHAOS && stageLength > 0)
            {
                _userMaxStage[5]++;
            }
        }
        #endregion

        // Sends the normalized stage information after every section has been rebuilt, whether or
        // not the user is logged in.
        Singleton<ServerInterface_Secure>.Instance.SetStageInfo();
    }

    // 스테이지 클리어시 실행
    // 유저 최대치 스테이지 인덱스 추가, 유저 클리어 정보 멤버 변수 정보 갱신, 전역 유저 클리어 정보 2차원 배열 갱신 할 것
    public void StageClear()
    {
        // The elapsed milliseconds are turned into seconds by multiplying by 0.001, so 12345 ms
        // becomes 12.345 s. This value goes to the server, the metadata call and analytics.
        Singleton<GameManager>.Instance.sw.Stop();
        long ticks = Singleton<GameManager>.Instance.sw.ElapsedMilliseconds;
        float seconds = ticks * 0.001f;

        // 서버에 플레이 타임 전송
        if (_user.login)
        {
            // These server calls only happen for a logged-in user, and they run before any
            // progress is updated.
            Singleton<ServerInterface_Secure>.Instance.PlayTime(seconds);
            Singleton<ServerInterface_Secure>.Instance.MyLast();
            Singleton<ServerInterface_Secure>.Instance.BSG();
        }


        // 최대 스테이지 갱신
        if (GetUserMaxStage(_selectSection) == _selectLocalStage)
        {
            // _selectLocalStage is 1-based and the max stage is the highest unlocked 1-based
            // stage, so clearing the frontier stage unlocks the next one. For example, Desert at
            // max 3 with local stage 3 moves to 4. UpdateStageClear runs after this and marks the
            // cell.
            AddUserMaxStage(_selectSection);
        }


        // 스테이지 클리어 보상 처리 및 갱신
        UpdateStageClear(_selectSection, _selectLevel, _selectLocalStage);


        // 에브리 플레이를 위한 설정
        if (Singleton<MyEveryPlay>.Instance != null)
        {
            // The metadata label uses the selected section, local stage and level that were set
            // before StageClear.
            string _scene = string.Empty;

            // 일반 스테이지일 때
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MapPlay")
            {
                // The label is built as section int, then the 0-based local stage, then the level
                // int, joined with '-'. Section 1, local stage 3 and level 2 give "1-2-2".
                _scene = ((int) GetSelectSection()).ToString() + "-" +
                         (GetSelectLocalStage() - 1).ToString() + "-" +
                         ((int) GetSelectLevel()).ToString();
            }
            // 블랙홀 에브리 플레이
            else
            {
                // In the "MapPlay" scene the stage fields are not used and a fixed label is sent
                // instead.
                _scene = "BlackHole";
            }
            // The call is skipped entirely when no MyEveryPlay instance exists.
            Singleton<MyEveryPlay>.Instance.SetMetaData(_scene, seconds);
        }
        #region Analytics about Stage Clear
        if (Singleton<MyAnalytics>.Instance != null)
        {
            // Analytics receives the same seconds value that was sent to the server.
            Singleton<MyAnalytics>.Instance.StageClear(seconds);
        }
        #endregion
    }
    #region Get, Set Select Stage

    public Section GetSelectSection()
    {
        return _selectSection;
    }

    public void SetSelectSection(Section section)
    {
        this._selectSection = section;
    }

    public Level GetSelectLevel()
    {
        return _selectLevel;
    }

    /// <summary>
    /// The difficulty is the only selection that is saved, under the same "SelectLevel" key that
    /// Awake reads back on the next run.
    /// </summary>
    public void SetSelectLevel(Level level)
    {
        _selectLevel = level;
        ObscuredPrefs.SetInt("SelectLevel", (int) _selectLevel);
    }

    public int GetSelectStage()
    {
        return _selectStage;
    }

    public void SetSelectStage(int select)
    {
        this._selectStage = select;
    }

    /// <summary>
    /// Moves the global stage index forward by one without checking it against TOTAL.
    /// </summary>
    public void AddSelectStage()
    {
        this._selectStage++;
    }

    public int GetSelectLocalStage()
    {
        return _selectLocalStage;
    }

    /// <summary>
    /// The value is 1-based, as StageClear and UpdateStageClear expect; UpdateStageClear subtracts
    /// 1 to get the grid column.
    /// </summary>
    public void SetSelectLocalStage(int select)
    {
        this._selectLocalStage = select;
    }
    #endregion

    #region Get, Set Max Stage
    /// <summary>
    /// (int)section is used as the array index 0–5, in the same order as StageInit's hard-coded
    /// indices from Grass at 0 to Chaos at 5.
    /// </summary>
    public ObscuredInt GetUserMaxStage(Section section)
    {
        return _userMaxStage[(int) section];
    }

    /// <summary>
    /// Saves the value under "MaxStage" plus the section name, which is the key that Clear deletes.
    /// </summary>
    public void SetUserMaxStage(Section section, ObscuredInt max)
    {
        _userMaxStage[(int) section] = max;
        ObscuredPrefs.SetInt("MaxStage" + section.ToString(), (int) max);
    }

    /// <summary>
    /// Raises the section's unlocked max by one up to the section's stage count. When the section
    /// is already full, it unlocks stage 1 of the next section instead.
    /// </summary>
    public void AddUserMaxStage(Section section)
    {
        int stageMax = 0;
        if (section == Section.Grass)
            stageMax = GRASS;
        else if (section == Section.Desert)
            stageMax = DESERT;
        else if (section == Section.Jungle)
            stageMax = JUNGLE;
        else if (section == Section.Lava)
            stageMax = LAVA;
        else if (section == Section.Ice)
            stageMax = ICE;
        else
            stageMax = CHAOS;

        // For example, Lava at 5 of 8 becomes 6 and is saved. A section already at its stage count
        // falls through to the rollover branch.
        if (_userMaxStage[(int) section] < stageMax)
        {
            _userMaxStage[(int) section]++;
            ObscuredPrefs.SetInt("MaxStage" + section.ToString(), (int) _userMaxStage[(int) section]);
        }
        else if (_userMaxStage[(int) section] == stageMax && section < Section.Chaos)
        {
            // Relies on the next enum value being the next section. The section < Chaos test keeps
            // the last section from rolling over.
            section++;

            // The next section is opened only if it has nothing unlocked yet. For example, a
            // completed Grass with Desert at 0 gives Desert 1, while a Desert already at 4 is left
            // alone.
            if (_userMaxStage[(int) section] == 0)
            {
                _userMaxStage[(int) section]++;
                ObscuredPrefs.SetInt("MaxStage" + section.ToString(), (int) _userMaxStage[(int) section]);
            }
        }
    }
    #endregion

    #region Get, Set Stage Clear Information
    /// <summary>
    /// Returns the ';'-separated clear string, which holds three level rows of the section's stage
    /// count each.
    /// </summary>
    public ObscuredString GetUserStageClear(Section section)
    {
        return _userStageClear[(int) section];
    }

    /// <summary>
    /// The value is stored in memory even when it is null, but only a non-null value is saved to
    /// ObscuredPrefs.
    /// </summary>
    public void SetUserStageClear(Section section, ObscuredString stage)
    {
        _userStageClear[(int) section] = stage;
        if (stage != null)
            ObscuredPrefs.SetString("StageClear" + section.ToString(), stage);
    }

    // 세이브되어 있는 스테이지 클리어 정보에서 특정 스테이지 클리어를 확인하여 반환
    public int GetStageClear(Section section, Level level, int localStage)
    {
        // Here localStage is 0-based, unlike the 1-based value UpdateStageClear takes. A negative
        // index returns 0, and an index at or past the section's stage count throws. Any section
        // outside the five named cases reads the Chaos grid.
        if (localStage >= 0)
        {
            switch (section)
            {
                case Section.Grass:
                    return _stageClearGrass[(int) level, localStage];
                case Section.Desert:
                    return _stageClearDesert[(int) level, localStage];
                case Section.Jungle:
                    return _stageClearJungle[(int) level, localStage];
                case Section.Lava:
                    return _stageClearLava[(int) level, localStage];
                case Section.Ice:
                    return _stageClearIce[(int) level, localStage];
                default:
                    return _stageClearChaos[(int) level, localStage];
            }
        }
        else
            return 0;
    }

    // 서버로부터 받은 데이터가 있다면, 로컬에 세이브하기 위한 함수
    public void SetStageClear(Section section, Level level, int localStage, ObscuredInt value)
    {
        // Writes one cell with a 0-based localStage, then reserializes the whole section grid,
        // saves it and mirrors it into _userStageClear. The cumulative reward arrays are left
        // unchanged.
        int size;
        ObscuredInt[,] cmp;
        string key;

        switch (section)
        {
            case Section.Grass:
                _stageClearGrass[(int) level, localStage] = value;
                cmp = _stageClearGrass;
                size = GRASS;
                // Each key is "StageClear" plus the section name, so it matches the keys that
                // SetUserStageClear writes and that Clear deletes.
                key = "StageClearGrass";
                break;
            case Section.Desert:
                _stageClearDesert[(int) level, localStage] = value;
                cmp = _stageClearDesert;
                size = DESERT;
                key = "StageClearDesert";
                break;
            case Section.Jungle:
                _stageClearJungle[(int) level, localStage] = value;
                cmp = _stageClearJungle;
                size = JUNGLE;
                key = "StageClearJungle";
                break;
            case Section.Lava:
                _stageClearLava[(int) level, localStage] = value;
                cmp = _stageClearLava;
                size = LAVA;
                key = "StageClearLava";
                break;
            case Section.Ice:
                _stageClearIce[(int) level, localStage] = value;
                cmp = _stageClearIce;
                size = ICE;
                key = "StageClearIce";
                break;
            default:
                _stageClearChaos[(int) level, localStage] = value;
                cmp = _stageClearChaos;
                size = CHAOS;
                key = "StageClearChaos";
                break;
        }

        // Serializes row by row, so the output matches the layout that StageInit parses: size
        // entries for level 0, then level 1, then level 2.
        StringBuilder temp = new StringBuilder();

        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < size; ++j)
            {
                temp.Append((int) cmp[i, j]);
                temp.Append(';');
            }
        }


        // Removes the trailing ';' after the last of the 3 × size entries.
        temp = temp.Remove(temp.Length - 1, 1);
        ObscuredPrefs.SetString(key, temp.ToString());
        _userStageClear[(int) section] = temp.ToString();
        

        // For a logged-in user, pushes both the stage information and the achievements after the
        // local save.
        if (_user.login)
        {
            Singleton<ServerInterface_Secure>.Instance.SetStageInfo();
            Singleton<ServerInterface_Secure>.Instance.SetAchievement();
        }
    }
    
    // 스테이지 클리어 했을 때 구간, 난이도에 해당하는 3차원 배열의 한 값을 1로 설정함(클리어 되었음을 의미)
    public void UpdateStageClear(Section section, Level level, int localStage)
    {
        // Marks a first-time clear of a cell with a 1-based localStage, records its reward, saves
        // the section string and checks whether that level's row is now complete. A repeat clear
        // changes nothing and sends nothing.
        int size;
        ObscuredInt intLevel = (int)level;
        ObscuredInt[,] cmp;
        string key;
        // This becomes true when the cell was already nonzero, and it then skips all saving,
        // achievement checks and server calls.
        bool isClear = false;

        switch (section)
        {
            case Section.Grass:
                // localStage is 1-based here, so stage 1 is column 0. A localStage of 0 gives
                // index -1 and throws.
                if (_stageClearGrass[intLevel, localStage - 1] != 0)
                    isClear = true;
                else
                {
                    // Sets the cell to 1 and copies that cell's reward into the cumulative table.
                    // Desert at NORMAL row 1, stage 4 stores stageClearRewardDesert[1,3] = 11.
                    _stageClearGrass[intLevel, localStage - 1] = 1;
                    stageClearCumulativeRewardGrass[intLevel, localStage - 1] = stageClearRewardGrass[intLevel, localStage - 1];
                }
                cmp = _stageClearGrass;
                size = GRASS;
                key = "StageClearGrass";
                break;
            case Section.Desert:
                if (_stageClearDesert[intLevel, localStage - 1] != 0)
                    isClear = true;
                else
                {
                    _stageClearDesert[intLevel, localStage - 1] = 1;
                    stageClearCumulativeRewardDesert[intLevel, localStage - 1] =
                        stageClearRewardDesert[intLevel, localStage - 1];
                }
                cmp = _stageClearDesert;
                size = DESERT;
                key = "StageClearDesert";
                break;
            case Section.Jungle:
                if (_stageClearJungle[intLevel, localStage - 1] != 0)
                    isClear = true;
                else
                {
                    _stageClearJungle[intLevel, localStage - 1] = 1;
                    stageClearCumulativeRewardJungle[intLevel, localStage - 1] =
                        stageClearRewardJungle[intLevel, localStage - 1];
                }
                cmp = _stageClearJungle;
                size = JUNGLE;
                key = "StageClearJungle";
                break;
            case Section.Lava:
                if (_stageClearLava[intLevel, localStage - 1] != 0)
                    isClear = true;
                else
                {
                    _stageClearLava[intLevel, localStage - 1] = 1;
                    stageClearCumulativeRewardLava[intLevel, localStage - 1] = stageClearRewardLava[intLevel, localStage - 1];
                }
                cmp = _stageClearLava;
                size = LAVA;
                key = "StageClearLava";
                break;
            case Section.Ice:
                if (_stageClearIce[intLevel, localStage - 1] != 0)
                    isClear = true;
                else
                {
                    _stageClearIce[intLevel, localStage - 1] = 1;
                    stageClearCumulativeRewardIce[intLevel, localStage - 1] = stageClearRewardIce[intLevel, localStage - 1];
                }
                cmp = _stageClearIce;
                size = ICE;
                key = "StageClearIce";
                break;
            default:
                if (_stageClearChaos[intLevel, localStage - 1] != 0)
                    isClear = true;
                else
                {
                    _stageClearChaos[intLevel, localStage - 1] = 1;
                    stageClearCumulativeRewardChaos[intLevel, localStage - 1] =
                        stageClearRewardChaos[intLevel, localStage - 1];
                }
                cmp = _stageClearChaos;
                size = CHAOS;
                key = "StageClearChaos";
                break;
        }

        if (!isClear)
        {
            // These three values end as the last nonzero cell found in a row-major scan of all
            // three rows. least_x is its row, least_y is always 1, and least_z is its 1-based
            // column.
            int least_x = 0;
            int least_y = 0;
            int least_z = 0;

            StringBuilder temp = new StringBuilder();

            for (int i = 0; i < 3; ++i)
            {
                // The flag stays true only if every cell in the row is nonzero, meaning that
                // difficulty row of the section is fully cleared.
                bool flag = true;
                for (int j = 0; j < size; ++j)
                {
                    if (cmp[i, j] != 0)
                    {
                        least_x = i;
                        // Later rows and columns overwrite earlier ones. With only [0,0], [0,1]
                        // and [1,0] cleared, the result is (1, 1, 1).
                        least_y = 1;
                        least_z = j + 1;
                    }
                    else
                        flag = false;

                    temp.Append((int) cmp[i, j]);
                    temp.Append(';');
                }
                // Achievements are only considered for the row of the level just played. This
                // branch runs only after a new cell in that row was set, so it fires on the clear
                // that fills the row's last gap.
                if (flag && i == intLevel)
                {
                    // One achievement method exists per section and level pair; the section and
                    // level checks below choose which one to call.
                    if (section == Section.Grass)
                    {
                        if (level == Level.EASY)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearGrass0();
                            #endregion
                        }
                        else if (level == Level.NORMAL)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearGrass1();
                            #endregion
                        }
                        else if (level == Level.HARD)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearGrass2();
                            #endregion
                        }
                    }
                    if (section == Section.Desert)
                    {
                        if (level == Level.EASY)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearDesert0();
                            #endregion
                        }
                        else if (level == Level.NORMAL)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearDesert1();
                            #endregion
                        }
                        else if (level == Level.HARD)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearDesert2();
                            #endregion
                        }
                    }
                    if (section == Section.Jungle)
                    {
                        if (level == Level.EASY)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearJungle0();
                            #endregion
                        }
                        else if (level == Level.NORMAL)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearJungle1();
                            #endregion
                        }
                        else if (level == Level.HARD)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearJungle2();
                            #endregion
                        }
                    }
                    if (section == Section.Lava)
                    {
                        if (level == Level.EASY)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearLava0();
                            #endregion
                        }
                        else if (level == Level.NORMAL)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearLava1();
                            #endregion
                        }
                        else if (level == Level.HARD)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearLava2();
                            #endregion
                        }
                    }
                    if (section == Section.Ice)
                    {
                        if (level == Level.EASY)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearIce0();
                            #endregion
                        }
                        else if (level == Level.NORMAL)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearIce1();
                            #endregion
                        }
                        else if (level == Level.HARD)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearIce2();
                            #endregion
                        }
                    }
                    if (section == Section.Chaos)
                    {
                        if (level == Level.EASY)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearChaos0();
                            #endregion
                        }
                        else if (level == Level.NORMAL)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearChaos1();
                            #endregion
                        }
                        else if (level == Level.HARD)
                        {
                            #region Achievements
                            AchievementManager.Instance.ClearChaos2();
                            #endregion
                        }
                    }
                }
            }
            // The rebuilt string holds every row, including rows other than the played level, so
            // it replaces the whole saved section.
            temp = temp.Remove(temp.Length - 1, 1);
            ObscuredPrefs.SetString(key, temp.ToString());
            _userStageClear[(int) section] = temp.ToString();

            if (_user.login)
            {
                // LastTry receives the scanned position before the stage information is sent.
                Singleton<ServerInterface_Secure>.Instance.LastTry(least_x, least_y, least_z);
                Singleton<ServerInterface_Secure>.Instance.SetStageInfo();
            }
        }
    }
    #endregion

    /// <summary>
    /// Uses the app's current country code. If either lookup throws, such as for a language with no
    /// entry, it retries with the USA array. An out-of-range stage throws again from that retry,
    /// and that exception is not caught.
    /// </summary>
    public string GetStageName(int stage)
    {
        string temp;
        
        try
        {
            // stage is the 0-based global index across all 43 stages, not a section-local one.
            temp = stageNames[Singleton<AppInfomation>.Instance.countryCode.ToString()][stage];
        }
        catch 
        {
            temp = stageNames[CountryCode.USA.ToString()][stage];
        }

        return temp;
    }
    
    /// <summary>
    /// Works like the other overload, but the caller chooses the language.
    /// </summary>
    public string GetStageName(CountryCode country, int stage)
    {
        string temp;
        
        try
        {
            temp = stageNames[country.ToString()][stage];
        }
        catch 
        {
            temp = stageNames[CountryCode.USA.ToString()][stage];
        }

        return temp;
    }

    /// <summary>
    /// Reads the hint at the same 0-based global index as the names, with the same USA fallback and
    /// the same uncaught retry when the index is out of range.
    /// </summary>
    public string GetStageHint(CountryCode country, int stage)
    {
        string temp;

        try
        {
            temp = stageHints[country.ToString()][stage];
        }
        catch
        {
            temp = stageHints[CountryCode.USA.ToString()][stage];
        }

        return temp;
    }

    /// <summary>
    /// Sets every section's max stage to its full count and fills the HARD row of every grid with
    /// 2. Only memory is changed: nothing is written to ObscuredPrefs, _userStageClear or the
    /// cumulative reward arrays.
    /// </summary>
    private void CheatMode()
    {
        // Only the six named sections are assigned; any other enum value below COUNT is skipped.
        for (Section section = Section.Grass; section < Section.COUNT; ++section)
        {
            if (section == Section.Grass)
                _userMaxStage[(int) section] = GRASS;
            else if (section == Section.Desert)
                _userMaxStage[(int) section] = DESERT;
            else if (section == Section.Jungle)
                _userMaxStage[(int) section] = JUNGLE;
            else if (section == Section.Lava)
                _userMaxStage[(int) section] = LAVA;
            else if (section == Section.Ice)
                _userMaxStage[(int) section] = ICE;
            else if (section == Section.Chaos)
                _userMaxStage[(int) section] = CHAOS;
        }

        for (int stage = 0; stage < GRASS; ++stage)
        {
            // 2 is nonzero, so GetStageClear reports these cells as cleared and UpdateStageClear
            // treats them as already cleared. StageInit would not restore a reward for them,
            // because it only does so for the value 1.
            _stageClearGrass[(int)Level.HARD, stage] = 2;
        }

        for (int stage = 0; stage < DESERT; ++stage)
        {
            _stageClearDesert[(int)Level.HARD, stage] = 2;
        }

        for (int stage = 0; stage < JUNGLE; ++stage)
        {
            _stageClearJungle[(int)Level.HARD, stage] = 2;
        }

        for (int stage = 0; stage < LAVA; ++stage)
        {
            _stageClearLava[(int)Level.HARD, stage] = 2;
        }

        for (int stage = 0; stage < ICE; ++stage)
        {
            _stageClearIce[(int)Level.HARD, stage] = 2;
        }

        for (int stage = 0; stage < CHAOS; ++stage)
        {
            _stageClearChaos[(int)Level.HARD, stage] = 2;
        }
    }
}
