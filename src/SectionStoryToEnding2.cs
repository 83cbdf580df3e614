/*
 * Plays a scripted ending cutscene as one timed coroutine, then returns to the intro through a
 * loading scene. Start fills a dictionary from four parallel arrays of localized lines. Each array
 * holds 35 entries in the same order, keyed by CountryCode names. Start also records UI start
 * positions and screen ratios, then launches Story. Story walks the lines by literal index,
 * showing each above a speaker or as narration, hiding it and pausing, while turning, moving and
 * jumping characters through GameManager at fixed beats. After the last line is hidden, Story
 * starts LoadScene, which hides the skip button and loads the Loading scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Builds on SectionStory for the text, title and skip-button objects, the talkTarget and stepObj
/// arrays, and the ShowText, HideText, FadeIn, FadeOut and Jump helpers, none of which are declared
/// here. This class supplies only the localized script, the order of beats and their timing.
/// </summary>
public class SectionStoryToEnding2 : SectionStory
{   
    /// <summary>
    /// These three fields must all refer to the same character: its object, its Player component
    /// and its transform. Story copies them together into GameManager's three player fields for a
    /// single ClickGround call, so a mismatched set would mix two characters in that call.
    /// </summary>
    public GameObject shadowObj;
    public Player shadowClass;
    public Transform shadowTransform;

    /// <summary>
    /// Keys are enum names produced by CountryCode.ToString(), such as the key for
    /// CountryCode.Korea. Looking up any other country code throws KeyNotFoundException, and Story
    /// relies on that exception or a switch default to fall back to the USA text.
    /// </summary>
    private Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();

    /// <summary>
    /// The four arrays are parallel: index n is the same story beat in every language, and Story
    /// reads indices 0 through 34 by literal number. A line added or removed in one array must be
    /// matched in all four and in the step sequence of Story, or later lines shift out of step.
    /// </summary>
    string[] storyTxt_K = { "왜 이러한 일이 생겼는지는 아무도 몰랐지만\n세상은 제자리를 되찾은 듯 했다.", "이제 모두 끝난 것 같아.", "위험했지만 즐거운 모험이었어.\n나도 이제 고향으로 돌아가야겠어.", "그래. 나와 같이 마을로 돌아간다면\n너도 고향으로 돌아갈 수 있을거야.", "그리고...", "몽당은 자신에게서 나누어진 검은 형체에게\n다시 자신에게 돌아오라고 말했다.", "이제 다시 원래대로 돌아가야 해.", "몽당은 그림자에게 손을 내밀며 말했다.", "그동안 고마웠어. 너는 나라고 했지?","그 말을 들은 그림자는 이내 무엇인가\n깨달은듯 잠시 생각에 잠겼다.", "그리고 고개를 저으며 말했다.", "아니야..", "뭐라고?! 너는 나라고 했잖아\n우리는 다시 합쳐져야해.","그래야 모든 것이 제자리로 돌아올 수 있어!", "다시 대답해 봐. 너는 누구지?", "나는..", "검은 형체는 잠시 고민하는 듯 했지만\n이내 미소를 띄며 말했다.", "나는.. 나야.", "검은 형체는 부유섬의\n거대한 소용돌이로 뛰어내렸다.", "거대한 소용돌이에 검은 형체가 닿자\n그는 사라지고 말았다.", "거대한 소용돌이 역시 하나의\n차원문이었던 것이다.","대체 어디로 간거지??", "나도 모르겠어 그런데..", "덕춘은 몽당의 손끝을 가리켰다.", "몽당의 손끝은 형체를 잃어가며\n조금씩 희미해 지고 있었다.", "아마 자아를 갖게 되면서\n사라지기 싫었던 거겠지.", "누구든 자신이 사라지는 것은 원치 않아.", "아마 그는 너의 몸을 빼앗으려 할거야.", "그러면 어떻게 하지?\n이대로 몸을 빼앗길 순 없어!","그렇다면 찾으러가야지!","지체할 시간이 없어.\n멀리 달아나기전에 어서 뒤쫓아야해", "검은 형체를 쫓아 몽당과 덕춘은\n거대한 소용돌이로 몸을 던졌다.", "출구가 어디인지..","언제 도착할지 아무것도 알 수 없지만","언젠가 도착하면 새로운 모험이\n기다리고 있을 거라는 것만은 확실했다."};
    string[] storyTxt_J = { "どうしてこんな事が起きたのかは分からないが\n世界は元に戻ったみたいだな。", "これで全部終わったか…", "危険だったけど面白い冒険だったな。\n俺も村に帰らなきゃ。", "そうか。俺と一緒に村に帰れば\nお前も元の場所に帰れるかもな。","そして…","カークは自分の影に\n自分の体に戻るように言った。", "元に戻らなくちゃな。", "カークは影に手を差し伸べた。", "これまでありがとな。\nお前は俺なんだろう?","その言葉を聞いた影は\n少し顔をしかめ考え込み始めた。", "そして首をかしげて言った。", "いいや…", "何だって!?お前は俺自身なんだろう。\nまた一つにならないと。","そうしないと元に戻せないだろう!", "もう一度答えてくれ。\nお前は何者なんだ??", "俺は…", "黒い影は少しの間悩んで、\n微笑みを浮かべながら答えた。", "俺は…俺だ。", "黒い影は浮遊島の\n大きな渦巻きに飛び込んだ。", "大きな渦巻きに入った途端、\n彼は消えてしまった。","大きな渦巻きは一つの\n次元ゲートだったみたいだ。","一体どこへ行ったんだ?", "私も分からない…だが…", "タクアンはカークの手を見つめた。","カークの指先が、\n少し透明になっているのが分かった。", "おそらく彼に自我が生じて、\n消えるのを拒んだのだろう。", "誰でも消える事を恐れるさ。", "彼は君の体を乗っ取ろうとしている。", "それじゃどうすればいい!?\nこのまま消えるわけにはいかない!", "探すしかなさそうだな。","躊躇するヒマはないぞ!\n遠くに行く前に奴を捕まえよう!", "黒い影を追いカークとタクアンは\n大きな渦巻きの中に身を投げだした。","出口はどこだ…", "いつ到着するんだ??", "到着すればまた新しい冒険が\n始まる事に彼らは気づいていた。" };
    string[] storyTxt_U = { "While no one knows why these terrible events occurred, the world has returned\nto its rightful place.","I thinks it's all over now.","It was risky, but what a great adventure.\n Time to go home now.","That's right. If you come back home with me,\n you will be able to go back to your home too.", "And...","Mongdang asked his 'Shadow' to rejoin him.","It's time to return everything back\nto its rightful place.","Mongdang reached out\nhis hand to his 'Shadow'.","I really appreciate all your help.\nYou said you are me, right?","The 'Shadow' listened and carefully considered everything as always.",
"Then he shook his head.","No, I don't think so.","What? You said you were me.\nWe have to become whole.","That’s the only way to return things\nto how they were before!","Answer me! Who are you?","I am..","The 'Shadow' pondered for a second\nthen said as he smiled .","I am... me.","The 'Shadow' jumped into the giant vortex on the floating island.","The shadow disappeared\ninto the giant vortex.","As expected, the giant vortex turned out to be another dimensional gate.","Where the hack did he go?","I don't know but..","Duckchun pointed to\nMondang's fingertips.","Mongdang's fingertips started to become\ntransparent and vanish into thin air.","I guess he didn't want to disappear so soon after coming into existence.",
"Nobody wants to dissapear.","It looks like he wants to\nsteal your body.","Then what should I do?\nI can't lose my body like this!","Then let's go find him.","We have no time to waste.\nWe have to chase him before it's too late.","Mongdang and Duckchun threw themselves\ninto the vortex to chase after the 'Shadow'.","Who knows where they will come out..","Or when they will come out..","The only thing they know is that a new adventure will be there when they come out." };
    string[] storyTxt_C = { "没有人知道为什么会发生这样的事情,\n但是世界恢复到了原来的样子。", "现在好像一切都结束了。", "虽然很危险但是是一场愉快的冒险。\n你应该可以回到故乡了。", "是的。和我一起回到村庄,\n你也应该可以回到故乡了。", "还有…", "萌当儿对着从自己分离的黑色形体说\n重新回到自己这边。", "现在需要回到原来的样子。","萌当儿伸手向影子说。","这段时间以来很感谢你。你说你是我对吧?","听了这句话的影子,好像领悟到了什么,\n暂时进入了思考。",
"然后摇头说。","不是。","什么?你不是说你是我吗。\n我们需要从新合到一起。","这样一起才能回到原位!", "重新回答一下。你是谁?", "我是…", "黑色的形体好像进入了思考。\n然后微笑着说。", "我是…我。", "黑色形体跳入漂浮岛的巨大漩涡里。", "黑色形体接触到巨大漩涡的同时消失不见了。", "巨大漩涡原来也是一个次元门。","到底去哪里了呢??", "我是不知道,但是…", "小黄指着萌当儿的手。", "萌当儿的手开始失去形体\n慢慢的变得模糊了。", "可能是有了自我就不愿意消失了。",
"没有人希望自己消失。", "他有可能要抢你的身体。", "如果那样该怎么办呢?\n不能就这样被抢走身体!", "如果这样就去找他!", "没有时间可以耽误了,\n趁还没有走远赶紧追上去", "去追黑色形体的萌当儿和小黄\n跳进了巨大漩涡。", "出口在哪里…", "虽然没有人知道什么时候可以到达", "如果你刚到一天之罚肯定是一个新的冒险等着你。" };
    
    /// <summary>
    /// Runs once when the component starts. It prepares lookup data and UI measurements, then hands
    /// control to the Story coroutine.
    /// </summary>
    void Start()
    {
        // Dictionary.Add throws on a duplicate key, so these four calls must run only once per
        // instance. Start gives that for a single component.
        storyTexts.Add(CountryCode.Korea.ToString(), storyTxt_K);
        storyTexts.Add(CountryCode.Japan.ToString(), storyTxt_J);
        storyTexts.Add(CountryCode.USA.ToString(), storyTxt_U);
        storyTexts.Add(CountryCode.China.ToString(), storyTxt_C);
        
        // Cached because Story calls GameManager many times and reassigns its player fields during
        // the shadow's move.
        _gameManager = GameManager.Instance;

        // Both the camera-fix setting and its temporary flag are switched off before any beat
        // plays.
        _gameManager.SetCameraFix(false);
        _gameManager.tempCameraFix = false;

        _textTransform = text.transform;
        _titleTransform = titleText.transform;
        _sectionTransform = sectionText.transform;

        // The scale is multiplied, not assigned, so it compounds if this line ever runs twice.
        // With a screenRate of 1.5, a button at scale 1 becomes 1.5.
        skipButton.localScale *= Manager.Instance.screenRate;

        // Records the starting local positions of the text, the title and the title background
        // before any story text is shown or moved.
        _textStartPosition = new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
        _titleStartPosition = new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
        _titleBackgroundStartPosition = new Vector2(_titleBackGroundTransform.localPosition.x, _titleBackGroundTransform.localPosition.y);

        // Ratios of the Manager's screen size to the actual Screen size, stored in inherited
        // fields for use outside this method.
        rateW = Manager.Instance.screenWidth / Screen.width;
        rateH = Manager.Instance.screenHeight / Screen.height;

        // On the first viewing the key has never been set, so GetInt yields 0. The flag is then
        // stored as 1 and the skip button is hidden, which forces this ending to play fully once.
        // On any later run the flag reads 1 and the button stays visible.
        if (ObscuredPrefs.GetInt("StoryEnding") == 0)
        {
            ObscuredPrefs.SetInt("StoryEnding", 1);
            skipButton.gameObject.SetActive(false);
        }

        // Any exception from the audio setup is swallowed, so a sound failure cannot stop the
        // story from starting.
        try
        {
            SoundManager.Instance.AudioSetting();
        }
        catch
        {
        }

        // Started last so that the dictionary, cached transforms and skip-button state are all in
        // place before the first ShowText.
        StartCoroutine(Story());
    }

    /// <summary>
    /// Each beat follows the same rhythm: ShowText, wait for the line's time, HideText, then a gap
    /// of usually one second. For example, the first line appears 1 s after FadeIn, is hidden at 5
    /// s, and the second line appears at 6 s and is hidden at 9.5 s. Changing one wait shifts every
    /// later beat, including the character moves tied to them.
    /// </summary>
    IEnumerator Story()
    {
        FadeIn();

        yield return new WaitForSeconds(1.0f);
        
        // Two lookup styles are used. This switch sends Korea, Japan and China to their own arrays
        // and sends every other code straight to USA, which lets the English line take different
        // arguments. Here the default passes 3 where the others pass 2.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], null, 2, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][0], null, 3, true, false, 2.5f);
                break;
        }

        // The 4 s wait covers the ShowText call and leaves time for the reader before the line is
        // hidden.
        yield return new WaitForSeconds(4.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        // In this style the dictionary indexer throws for an unmapped country code, and the catch
        // repeats the call with the USA key and the same arguments. Any exception raised inside
        // ShowText itself also lands in the catch and triggers a second call with the English
        // line.
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][2], talkTarget[1], 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][2], talkTarget[1], 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][3], talkTarget[0], 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][3], talkTarget[0], 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][4], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][4], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(1.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        // The DOTween rotations run over 0.5 s and are not awaited, so the characters are still
        // turning while the next line appears.
        talkTarget[0].transform.DORotate(Vector3.up * 45.0f, 0.5f);
        talkTarget[1].transform.DORotate(Vector3.up * 135.0f, 0.5f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][5], null, 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][5], null, 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.5f);
        // The switch here changes only the final argument for the default case: 3.0 instead of
        // 2.5. The other arguments match across all languages.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], talkTarget[0], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][6], talkTarget[0], 1, true, false, 3.0f);
                break;
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        // ClickGround is handed the first step object. The following 0.5 s wait lets that action
        // begin before the speakers are rotated to face each other.
        _gameManager.ClickGround(stepObj[0]);
        yield return new WaitForSeconds(0.5f);
        talkTarget[0].transform.DORotate(Vector3.up * 0.0f, 0.5f);
        talkTarget[2].transform.DORotate(Vector3.up * 180.0f, 0.5f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][7], null, 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][7], null, 1, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][7], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][7], null, 1, true, false, 3.0f);
                break;
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        // Japan and the default pass 2 here, while Korea and China pass 1, so this beat's numeric
        // argument depends on the language.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][8], talkTarget[0], 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][9], null, 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][9], null, 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][10], null, 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][10], null, 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][11], talkTarget[2], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][11], talkTarget[2], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][12], talkTarget[0], 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][12], talkTarget[0], 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][13], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][13], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][13], talkTarget[0], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][13], talkTarget[0], 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][14], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][14], talkTarget[0], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][14], talkTarget[0], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][14], talkTarget[0], 1, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][15], talkTarget[2], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][15], talkTarget[2], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(1f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][16], null, 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][16], null, 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][17], talkTarget[2], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][17], talkTarget[2], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(1.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        // The order here matters. GameManager's three player fields are pointed at the shadow,
        // ClickGround is called while they hold the shadow, and the fields are restored
        // immediately afterwards. This way the later ClickGround with stepObj[2], and any other
        // code reading the player fields, sees the usual player again.
        talkTarget[1].transform.DORotate(Vector3.up * 180.0f, 0.5f);
        _gameManager.player = shadowObj;
        _gameManager.playerClass = shadowClass;
        _gameManager.playerTransform = shadowTransform;
        _gameManager.ClickGround(stepObj[1]);
        // Restores the player fields from GameManager's own mongdang fields rather than from saved
        // copies, so the player is always reset to that character whatever it held before.
        _gameManager.player = _gameManager.mongdang;
        _gameManager.playerClass = _gameManager.mongdangClass;
        _gameManager.playerTransform = _gameManager.mongdangTransform;
        yield return new WaitForSeconds(0.5f);
      
        // The shadow jumps left while talkTarget[1] turns and ClickGround runs for stepObj[2] with
        // the restored player. All three start in the same frame.
        Jump(shadowClass, Direction.Left);
        talkTarget[1].transform.DORotate(Vector3.up * 225.0f, 0.5f);
        _gameManager.ClickGround(stepObj[2]);
        yield return new WaitForSeconds(0.5f);
        FadeOut();
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][18], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][18], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][18], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][18], null, 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][19], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][19], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][19], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][19], null, 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][20], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][20], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][20], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][20], null, 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        FadeIn();
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][21], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][21], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][22], talkTarget[1], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][22], talkTarget[1], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][23], null, 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][23], null, 1, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][23], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][23], null, 1, true, false, 3.0f);
                break;
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][24], null, 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][24], null, 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][25], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][25], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][25], talkTarget[1], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][25], talkTarget[1], 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][26], talkTarget[1], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][26], talkTarget[1], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][27], talkTarget[1], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][27], talkTarget[1], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][28], talkTarget[0], 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][28], talkTarget[0], 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][29], talkTarget[1], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][29], talkTarget[1], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][30], talkTarget[1], 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][30], talkTarget[1], 2, true, false, 2.5f);
        }
        // This beat is followed by no gap. talkTarget[1] starts its turn to 270 degrees as soon as
        // the text is hidden, one second before the jumps.
        yield return new WaitForSeconds(3.0f);
        HideText();
        talkTarget[1].transform.DORotate(Vector3.up * 270.0f, 0.5f);
        yield return new WaitForSeconds(1.0f);
        // Both characters are sent jumping left in the same frame. FadeOut follows 0.5 s later, so
        // the closing narration plays over the fade.
        Jump(_gameManager.mongdangClass, Direction.Left);
        Jump(_gameManager.duckchunClass, Direction.Left);


        yield return new WaitForSeconds(0.5f);
        FadeOut();
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][31], null, 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][31], null, 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][32], null, 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][32], null, 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][33], null, 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][33], null, 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1.0f);
        // The default passes 3 for the final English line, Korea and Japan pass 2, and China
        // passes 1.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][34], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][34], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][34], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][34], null, 3, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(3.0f);
        HideText();
        yield return new WaitForSeconds(0.5f);

        // Started by its name as a string, so renaming the LoadScene method also needs this string
        // updated. Otherwise the call finds no coroutine to start.
        StartCoroutine("LoadScene");
    }

    /// <summary>
    /// Leaves the cutscene. It shows the loading image, closes off skipping, and after a one-second
    /// pause requests the Loading scene.
    /// </summary>
    IEnumerator LoadScene()
    {
        loadingImage.gameObject.SetActive(true);
        // The skip button is hidden and the inherited skip flag is set at the same point, so the
        // scene can only be left this one way from here.
        skipButton.gameObject.SetActive(false);
        skip = true;
        yield return new WaitForSeconds(1.0f);
        // The target scene name is stored on Manager before the Loading scene is requested.
        Manager.Instance.loadingSceneName = "001_Intro";
        AsyncOperation async = SceneManager.LoadSceneAsync("Loading");
        // Yielding a value that is not a YieldInstruction waits one frame in Unity, so this loop
        // checks isDone once per frame until the asynchronous load completes.
        while (!async.isDone)
        {
            yield return true;
        }
    }
}
