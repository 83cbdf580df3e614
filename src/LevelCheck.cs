/*
 * Sets up a scene that holds three stage variants: it keeps one, copies that stage's pen and limit
 * values into GameManager, builds the grid block list and then removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelCheck : MonoBehaviour
{
    public GameObject[] stage = new GameObject[3];
    public int[] pencil = new int[3];
    public int[] limitForward = new int[3];
    public int[] limitRight = new int[3];

    void Awake()
    {   // 게임을 할 수 있는 상황이면 : 매니저가 있으면, 해당 스테이지만 활성화
        if (Singleton<Manager>.Instance != null && Singleton<User>.Instance != null)
        {
            // The level indexes all four parallel arrays, so it must be 0 to 2. Level 1, for
            // example, destroys stage[0] and stage[2] and loads pencil[1], limitForward[1] and
            // limitRight[1].
            int level = (int)Singleton<StageManager>.Instance.GetSelectLevel();

            for (int i = 0; i < 3; i++)
                if (i != level)
                    Destroy(stage[i]);

            stage[level].SetActive(true);

            Singleton<GameManager>.Instance.penCapacity = pencil[level];
            Singleton<GameManager>.Instance.limitForward = limitForward[level];
            Singleton<GameManager>.Instance.limitRight = limitRight[level];
            Singleton<GridManager>.Instance.SetBlockList();
        }
        else
        {   // 게임을 할 수 없는 상황이면 : 3스테이지로 바로 시작
            // Stages already active in the scene survive, the limits are left untouched and a
            // Manager is added to this object.
            for (int i = 0; i < 3; i++)
                if (!stage[i].activeSelf)
                    Destroy(stage[i]);

            Singleton<GameManager>.Instance.penCapacity = 100;
            gameObject.AddComponent<Manager>();
            Singleton<GridManager>.Instance.SetBlockList();
        }

        Destroy(this);
    }
}
