/*
 * Maps a section and a 1-based local stage to a global stage number through a table of section
 * offsets. StageManager keeps the selection and IntroManager redraws the lobby for it. A second
 * touch on the same stage sets gameStart, waits for the enter animation and then hands Loading a
 * scene name built from the section and local stage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A lobby stage button: the first touch selects the stage, a touch on the selected stage enters it
/// through Loading. The level buttons call SelectLevel.
/// </summary>
public class Stage : MonoBehaviour
{
    public Section section;
    // 섹션 안의 스테이지 번호 (1부터)
    public int localStage;

    /// <summary>
    /// Offset of each section's first stage, indexed by Section as an int; only Grass through Chaos
    /// have an entry. For example, Desert (1) stage 3 gives 8 + 3 = 11.
    /// </summary>
    static readonly int[] _sectionStart = { 0, 8, 16, 24, 32, 38 };

    public void SelectStage()
    {
        IntroManager intro = Singleton<IntroManager>.Instance;
        StageManager stageManager = Singleton<StageManager>.Instance;
        int stage = _sectionStart[(int)section] + localStage;

        // EnterStage sets gameStart, so after that every touch is ignored and the enter sequence
        // runs once.
        if (intro.gameStart)
            return;

        if (stageManager.GetSelectStage() != stage)
        {
            stageManager.SetSelectSection(section);
            stageManager.SetSelectStage(stage);
            stageManager.SetSelectLocalStage(localStage);
            // These IntroManager calls get the 0-based index, localStage - 1.
            intro.PunchButton(section, localStage - 1);
            intro.SelectStageName(section, localStage - 1);
            intro.InitSection(true);
        }
        else
            StartCoroutine(EnterStage());
    }

    IEnumerator EnterStage()
    {
        Singleton<IntroManager>.Instance.gameStart = true;
        yield return StartCoroutine(Singleton<IntroManager>.Instance.EnterStageAnimation());
        // The name is the 1-based section number, an underscore and the local stage; for example,
        // Jungle (2) stage 4 gives "3_4".
        Singleton<Manager>.Instance.loadingSceneName = ((int)section + 1) + "_" + localStage;
        SceneManager.LoadScene("Loading");
    }

    public void SelectLevel(int level)
    {
        IntroManager intro = Singleton<IntroManager>.Instance;
        // Every level label goes back to white before the chosen level is stored and the section
        // zoom is redrawn.
        for (int i = 0; i < intro.selectLevelText.Length; i++)
            intro.selectLevelText[i].color = Color.white;
        Singleton<StageManager>.Instance.SetSelectLevel((Level)level);
        intro.ZoomInSection((int)Singleton<StageManager>.Instance.GetSelectSection(), false);
    }
}
