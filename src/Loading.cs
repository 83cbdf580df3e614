/*
 * Runs the loading scene between other scenes. It shows a localized hint, animates three loading
 * dots and loads the target scene asynchronously behind a cloud transition. Start fills the
 * country-keyed hint table and resolves the Manager and StageManager singletons. It then calls
 * LayoutSetting, which needs both, clears the editor flag, and starts two coroutines. Load fades
 * the cloud in, waits two seconds, then starts NextLoadScene. NextLoadScene picks the scene and,
 * while it loads, estimates the remaining time from elapsed time and progress to trigger the cloud
 * fade-out once. LoadingString loops the dot animation until this object goes away with the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
public class Loading : MonoBehaviour {
    /// <summary>
    /// Both singletons are resolved in Start and are used without null checks by LayoutSetting and
    /// NextLoadScene.
    /// </summary>
    Manager _manager;
    StageManager _stageManager;

    /// <summary>
    /// Root of the hint display; LayoutSetting scales it by the screen rate.
    /// </summary>
    public Transform hint;
    /// <summary>
    /// LoadingString indexes elements 0 to 2 of both arrays, so each needs at least three entries.
    /// </summary>
    public Image[] loadingDot;
    public Sprite[] loadingDotSprite;
    public TextMeshProUGUI hintText;
    /// <summary>
    /// White with zero alpha, used to blank all three dots at once at the start of each animation
    /// cycle.
    /// </summary>
    Color alphaColor = new Color(1, 1, 1, 0);

    /// <summary>
    /// Keyed by CountryCode names and filled in Start. LayoutSetting reads it, so it must be filled
    /// first.
    /// </summary>
    Dictionary<string, string[]> hints = new Dictionary<string, string[]>();

    /// <summary>
    /// Korean hints, also used to size the random index when the country code is DefaultValue.
    /// </summary>
    string[] hint_K =
    {    
        "골렘은 불제단을 지키고 있어요.\n골렘은 몽당이와 덕춘이를 공격하지 않아요.",
        "잉크를 이용하면 물에 길을 만들수 있어요.",
        "빨간펭귄과 초록펭귄은 앙숙이랍니다.",
        "점프블럭을 밟으면 점프모드가 되요.\n스와이프(드래그)를 이용하여 움직일수 있어요.",
        "하드모드가 어렵다면 난이도를 낮춰보세요.",
        "노란 펭귄 덕춘이는 몽당이에게 도움이 될 때도, 짐이 되기도 한답니다.",
        "바닥에 그려진 워프는 색깔마다 달라요.\n하늘색은 입구, 빨간색은 출구, 보라색은 입/출구에요.",
        "벽에 그려진 포탈에는 상자도 넣을 수 있어요.",
        "잉크 웅덩이는 마르지 않는 웅덩이와 여러번 사용하면 말라버리는 웅덩이가 있어요.",
        "워프 출구에 누군가 올라가 있다면 입구로 들어갈 수 없어요.",
        "점프블럭 위에 있으면 펭귄이 쫓아오지 않아요.",
        "잉크통은 자세히보면 두꺼비입니다.",
        "공략은 디멘션페인터 공식 카페를 이용해 주세요!\nhttp://community.example/puzzlehints",
        "어떤 버튼은 오래 누르고 있으면 무슨일이 생길 지도 몰라요.",
        "좋은 게임평과 별점은 개발자에게 큰 힘이 됩니다.",
        "커다란 새는 지구라는 별의 남극이란 곳에서 왔다고 합니다.",
        "이 모든 일은 누군가의 음모일지도 모릅니다.",
        "하드 난이도 최종 스테이지는 개발자도 한번에 못 깨곤 합니다.",
        "공략법이 하나만 존재하는 것은 아닙니다.\n여러분 만의 방법을 찾아보세요!",
        "잉크길은 한방향이라면 어디든지 흘러갑니다.",
        "할만큼 해봤다면 공략법을 찾아보셔도 좋습니다.\n자존심 상해하실 필요는 없어요.",
        "부유섬의 거대한 소용돌이는 마치 차원문 같이 생겼네요..?",
        "포탈을 이용해 상자를 옮길 수 있습니다.",
        "죽거나 재시작시 공략 동영상을 볼 수 있습니다",
        "게임 영상 녹화 후, 공유하거나 편집을 할 수 있습니다",
    };

    /// <summary>
    /// The tables differ in length, so the random index is always drawn against a specific table's
    /// Length.
    /// </summary>
    string[] hint_J =
    {
        "ゴーレムは火の祭壇を守っています。\nゴーレムはカークとタクアンに対して攻撃しません。",
        "インクを使えば水の上に道を作る事が出来ます。",
        "赤いペンギンと緑のペンギンはいつも喧嘩しているライバルです。",
        "ジャンプブロックの上ではジャンプモードに切り替わります。\nジャンプモードではスワイプを使ってジャンプすることができます。",
        "ハードモードが難しければ難易度を下げてみて下さい。",
        "黄色いペンギンのタクアンはカークに\n助けになる時もあれば、\n邪魔になる時もあるみたいです。",
        "床にあるワープは色ごとに効果が違います。\n靑は入り口、赤は出口、紫は入/出口です。",
        "壁に書かれたポータルには箱も入れる事が出来ます。",
        "インクの塊は乾かない塊と\n何回か使うと乾いてしまう塊があります。",
        "ワープの出口に誰かいると入り口に入る事が出来ません。",
        "ジャンブブロックの上にいれば、ペンギンは追いかけてきません。",
        "インク入れをよーく見ればヒキガエルです。",
        "あるボタンを長押しすれば何か起きるかもしれません。",
        "ゲームのレビューを書いてくれれば\n開発陣の励みになります!",
        "大きな鳥はチキュウという星の\n南極という場所から来たらしいです。",
        "この全ての事は誰かの陰謀かもしれない。",
        "ハードモードの最終ステージは\n開発者も一回でクリア出来ないとか…",
        "クリア方法は一つと限りません。\nあなただけのクリア方法を探してみましょう。",
        "インクの道は直線ならどこまでも流れていきます。",
        "どうしても分からなければ攻略サイトを見るのもいいでしょう。\nプライドが傷つきますか?",
        "浮遊島の巨大な渦巻きはまるで次元ゲートに見えませんか?",
        "ポータルを使って箱を移動させる事が出来ます。",
        "死んだり再起動時に攻略映像を見ることができます",
        "ゲームが起動したときの映像が自動的に録画がされます",
        "ゲームの映像の録画後、編集を行うことができます",
        "リトライの際にクリア動画を見ることができます",
        "プレイ動画を録画した後、共有したり編集する事が出来ます",
    };

    /// <summary>
    /// English hints, used for every country code without its own branch.
    /// </summary>
    string[] hint_U =
    {
        "Golem is protecting the altar of fire.\nGolem does not attack Mongdang and Duckchun.",
        "Use the ink to create a path across the water.",
        "The red and green penguins don't like each other very much.",
        "Step on the jump pad to switch to jump mode. In jump mode, swipe (drag) to move.",
        "If hard mode is too challenging, try a lower difficulty level.",
        "The yellow penguin Duckchun can be helpful to Mongdang at times, but he can also be a burden.",
        "Every warp on the floor is different depending on its color.\nSky blue is an entrance, Red is an exit,\nPurple is both (entrance and exit).",
        "You can also put a wooden crate into a wall portal.",
        "Some ink puddles never dry out, while some ink puddles will dry out\nand disappear after several uses.",
        "If someone is on top of the warp exit,\nyou are not able to enter the warp.",
        "Penguins can't chase you if you are on the jump pad.",
        "If you look closely, you will notice that the inkpot is a toad.",
        "Pressing any button for a long time may trigger an unknown event.",
        "Positive feedback and star rating are immensely helpful to the developers.",
        "The giant bird came from a place called Namkeuk on a planet called Earth.",
        "Everything that is happening could be somebody's sinister plot.",
        "Even the developers are not able to break\nthe final stage on hard level on their first try.",
        "There is not only a single way of beating the game!\nExplore and find multiple ways to the end!",
        "One-way ink roads flow in one direction or another.",
        "If you really need help, there is no shame in getting a little extra help online!",
        "The floating island's giant vortex sort of looks like a dimension door, no?",
        "Move the wooden crate using the portal.",
        "You can watch the walk-through video when you die or restart.",
        "After recording game play video, you can edit and share it",
    };

    /// <summary>
    /// Chinese hints; this table holds 22 entries, so the index for China falls between 0 and 21.
    /// </summary>
    string[] hint_C =
    {
        "岩石傀儡正守护着火之祭坛.\n岩石傀儡不会攻击你.",
        "水面被撒上墨水之后就可以成为道路.",
        "红色企鹅和绿色企鹅是宿敌,\n只要见面就打架.",
        "跳上移动石板之后游戏就变为跳跃模式了.\n跳跃模式下移动方式变为在屏\n幕上向对应方向划动.",
        "困难模式如果无法通关的话可\n以尝试挑战低难度的关卡.",
        "名为小黄的黄色企鹅乐\n于助人但是总帮倒忙.",
        "地面上的传送点,不同颜色功能也不同.\n蓝色是入口,红色是出口,\n紫色既可以是入口也可以是出口.",
        "画在强上的传送门也可以传送箱子哦.",
        "有一些墨水泉使用几次就会干枯.",
        "如果出口被什么东西挡住了的话,传送点就失效了.",
        "跳到移动石板上,企鹅就追不到你啦.",
        "仔细看,墨水泉是一只蟾蜍.",
        "长按某个按钮或许会有奇妙的事情发生.",
        "想玩更多新关卡吗?那就给我们个好评吧.",
        "大鸟貌似是从一个叫地球的\n星球的某个叫南极的地方来的.",
        "这里面发生的一切说不定是谁的阴谋呢.",
        "最后一关的困难模式实在是太难了,\n就连制作者自己都没能一次通关.",
        "通关方式不只有一种,\n寻找只属于你自己的通关方式吧.",
        "墨水之路会一直向前延伸直到尽头.",
        "不知道该怎么做的时候就放下\n骄傲的自尊上网查查攻略吧.",
        "浮游岛中巨大的漩涡从远处\n看简直就是一个次元传送门.",
        "可以利用传送门来移动箱子哦..",
    };

    /// <summary>
    /// Set once the fade-out has been triggered, so NextLoadScene calls FadeOut only once per load.
    /// </summary>
    bool fadeOut = false;
    // Use this for initialization
    void Start () {

        // Start runs once per component, so each key is added once and Add does not meet a
        // duplicate.
        hints.Add(CountryCode.Korea.ToString(), hint_K);
        hints.Add(CountryCode.Japan.ToString(), hint_J);
        hints.Add(CountryCode.USA.ToString(), hint_U);
        hints.Add(CountryCode.China.ToString(), hint_C);

        _manager = Singleton<Manager>.Instance;
        _stageManager = Singleton<StageManager>.Instance;

        // Must come after the table fill and the singleton lookups, since LayoutSetting reads
        // both.
        LayoutSetting();

        // 맵 에디터가 아닌경우 에디터 모드 비활성화
        if (_manager != null)
        {
            // The flag is cleared on every pass through this scene, whatever scene is loaded next.
            if (_manager.isEditor)
            {
                _manager.isEditor = false;
            }
        }

        // These coroutines are started by name, so renaming either method silently stops it from
        // running.
        StartCoroutine("Load");
        StartCoroutine("LoadingString");
    }

    void LayoutSetting()
    {
        // Multiplies the hint's existing scale, so a scale of 1 with a screenRate of 0.8 becomes
        // 0.8.
        hint.localScale *= _manager.screenRate;

        // The two editor-related scenes get a fixed message per country instead of a random hint.
        // DefaultValue gets the Korean text.
        if (_manager.loadingSceneName == "MapEditor")
        {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.DefaultValue)
            {
                hintText.text = "맵에디터는 컨텐츠가 더욱 업데이트 될 예정입니다.";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                hintText.text = "マップエディターのコンテンツは\nアップデートで追加予定です.";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                hintText.text = "Map editor contents will be updated.";
            }
            else
            {
                hintText.text = "Map editor contents will be updated.";
            }
        }
        else if (_manager.loadingSceneName == "MapRegist")
        {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.DefaultValue)
            {
                hintText.text = "클리어 해야 등록할 수 있어요.";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                hintText.text = "マップエディタはベータ版です.";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                hintText.text = "地圖編輯器是處於測試階段.";
            }
            else
            {
                hintText.text = "You can register must be cleared.";
            }
        }
        else
        {
            // The integer overload of Random.Range excludes its maximum, so num runs from 0 to
            // Length - 1 of the chosen table.
            int num;


            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.DefaultValue)
            {
                num = Random.Range(0, hints[CountryCode.Korea.ToString()].Length);
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                num = Random.Range(0, hints[CountryCode.Japan.ToString()].Length);
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                num = Random.Range(0, hints[CountryCode.China.ToString()].Length);
            }
            else
            {
                num = Random.Range(0, hints[CountryCode.USA.ToString()].Length);
            }

            // The lookup uses the raw country code name, so any code without a hint table throws
            // KeyNotFoundException and falls back to English. num was drawn from the length of the
            // table chosen above.
            try
            {
                hintText.text = hints[Singleton<AppInfomation>.Instance.countryCode.ToString()][num];
            }catch
            {
                hintText.text = hints[CountryCode.USA.ToString()][num];
            }
        }
    }

    /// <summary>
    /// The cloud fades in first, and the two-second wait gives it time before asynchronous loading
    /// begins.
    /// </summary>
    IEnumerator Load()
    {
        Singleton<Cloud>.Instance.FadeIn();

        yield return new WaitForSeconds(2.0f);

        // Loading therefore begins about two seconds after Start.
        StartCoroutine("NextLoadScene");
    }

    IEnumerator LoadingString()
    {
        // Stepped 0 through 5, one step every 0.2 seconds, so one full dot cycle lasts 1.2
        // seconds.
        int num = 0;

        // Never exits on its own; it stops when this object is destroyed by the scene change.
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            // Step 0 blanks all dots at once. Steps 1 to 3 fade in dots 0, 1 and 2 over 0.1
            // seconds each, while sprites shift so the newest dot uses sprite 2 and older dots
            // step down to 1, then 0. Steps 4 and 5 fade out dots 0 and 1, and dot 2 stays until
            // step 0 of the next cycle.
            switch (num % 6)
            {
                case 0:
                    loadingDot[0].color = alphaColor;
                    loadingDot[1].color = alphaColor;
                    loadingDot[2].color = alphaColor;
                    num += 1;
                    break;
                case 1:
                    loadingDot[0].sprite = loadingDotSprite[2];
                    loadingDot[0].DOFade(1.0f, 0.1f);
                    num += 1;
                    break;
                case 2:
                    loadingDot[0].sprite = loadingDotSprite[1];
                    loadingDot[1].sprite = loadingDotSprite[2];
                    loadingDot[1].DOFade(1.0f, 0.1f);
                    num += 1;
                    break;
                case 3:
                    loadingDot[0].sprite = loadingDotSprite[0];
                    loadingDot[1].sprite = loadingDotSprite[1];
                    loadingDot[2].sprite = loadingDotSprite[2];
                    loadingDot[2].DOFade(1.0f, 0.1f);
                    num += 1;
                    break;
                case 4:
                    loadingDot[0].DOFade(0.0f, 0.1f);
                    loadingDot[1].sprite = loadingDotSprite[0];
                    loadingDot[2].sprite = loadingDotSprite[1];
                    num += 1;
                    break;
                case 5:
                    loadingDot[1].DOFade(0.0f, 0.1f);
                    loadingDot[2].sprite = loadingDotSprite[0];
                    num = 0;
                    break;
            }
        }
    }
    IEnumerator NextLoadScene()
    {
        float timer = 0f;

        AsyncOperation async;

        // Ordinary stages load "GoTo" plus the section when the local stage is 1, so section 3
        // loads "GoTo3". Other stages, and the three editor-related scenes, load by their stored
        // name.
        if (_manager.loadingSceneName != "MapEditor" && _manager.loadingSceneName != "MapPlay" && _manager.loadingSceneName != "MapRegist")
        {
            if (_stageManager.GetSelectLocalStage() == 1)
                async = SceneManager.LoadSceneAsync("GoTo" + _stageManager.GetSelectSection());
            else
                async = SceneManager.LoadSceneAsync(_manager.loadingSceneName);
        }
        else
            async = SceneManager.LoadSceneAsync(_manager.loadingSceneName);
        
        // Yields once per frame, so timer accumulates real elapsed load time.
        while (!async.isDone)
        {
            yield return true;
            timer += Time.deltaTime;
            
            // Elapsed time divided by progress gives seconds per unit of progress; times (1 -
            // progress) gives the projected seconds left. At timer 1.0 and progress 0.6 this is
            // about 0.67, so no fade yet. At timer 1.2 and progress 0.75 it is 0.4, so a
            // 0.4-second fade starts. The progress > 0 check keeps the division defined.
            if (async.progress > 0.0f  && (timer / async.progress * (1.0f - async.progress) <= 0.5f) && fadeOut == false)
            {
                fadeOut = true;

                // 맵 에디터가 아닐 경우
                if (_stageManager.GetSelectLocalStage() > 0 || _manager.loadingSceneName == "MapRegist" || _manager.loadingSceneName == "MapPlay")
                    Singleton<Cloud>.Instance.FadeOut(timer / async.progress * (1.0f - async.progress));
                else
                    Singleton<Cloud>.Instance.FadeOut(timer / async.progress * (1.0f - async.progress), false);
            }
        }
    }
}
