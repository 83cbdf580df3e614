/*
 * When either player character enters this trigger while the button is enabled, it moves that
 * character onto the button and plays the goal sequence. The character is tweened onto the button,
 * put into a timed wait with the goal animation, and then the camera pans to the goal while
 * "GoalEnable" is sent to the goal's "Gate" child. The button then disables itself. Its enabled
 * flag is copied on GameManager's save event and restored on its load event, and load also stops a
 * press sequence in progress. On a tutorial whose type name contains "1_1", OnGoalButtonEnd is
 * raised once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GoalButton : MonoBehaviour
{
  public delegate void TutorialEvent();
  public event TutorialEvent OnGoalButtonEnd;

  public GameObject goal;

  //  just button position
  private Transform _thisTransform;
  private bool isEnabled;
  private bool _isGoalEnd = false;

  private ValueRepository<bool> _repository = new ValueRepository<bool>();
  private bool _isSave = false;

  private Player playerClass;
  private Transform playerTransform;

  private GameManager _gameManager;
  
  // Use this for initialization
  void Start()
  {
    // Setup and event subscription happen only with a Manager present and outside editor mode;
    // otherwise isEnabled stays false and the trigger never fires.
    if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
    {
      if (goal == null)
      {
        // Fallback: the goal is the parent of the first object tagged "Goal".
        goal = GameObject.FindGameObjectWithTag("Goal").transform.parent.gameObject;
      }

      _gameManager = Singleton<GameManager>.Instance;

      RegisterEvent();
      _thisTransform = transform;
      isEnabled = true;
      _isGoalEnd = false;
    }
  }

  void OnDisable()
  {
    // _gameManager is set only inside Start's guarded branch, so this skips unsubscribing when
    // nothing was subscribed.
    if (_gameManager != null)
      ReleaseEvent();
  }

  #region pattern

  private void RegisterEvent()
  {
    _gameManager.OnSave += SaveInformation;
    _gameManager.OnLoad += LoadInformation;
  }

  private void ReleaseEvent()
  {
    _gameManager.OnSave -= SaveInformation;
    _gameManager.OnLoad -= LoadInformation;
  }

  private void SaveInformation()
  {
    _isSave = true;

    _repository.Value = isEnabled;
  }

  private void LoadInformation()
  {
    // Stopping by name works because the sequence is started with the same string.
    StopCoroutine("GoalButtonEnter");

    // Without an earlier save, load keeps the current flag.
    if (_isSave)
    {
      isEnabled = _repository.Value;
    }
  }
  #endregion

  void OnTriggerEnter(Collider col)
  {
    if (col.gameObject.Equals(Singleton<GameManager>.Instance.mongdang) && goal != null && isEnabled)
    {
      playerClass = Singleton<GameManager>.Instance.mongdangClass;
      playerTransform = Singleton<GameManager>.Instance.mongdangTransform;
      StartCoroutine("GoalButtonEnter");
    }
    else if (col.gameObject.Equals(Singleton<GameManager>.Instance.duckchun) && goal != null && isEnabled)
    {
      playerClass = Singleton<GameManager>.Instance.duckchunClass;
      playerTransform = Singleton<GameManager>.Instance.duckchunTransform;
      StartCoroutine("GoalButtonEnter");
    }
  }

  IEnumerator GoalButtonEnter()
  {
    float dist = Vector3.Distance(playerTransform.position, _thisTransform.position);
    // Tween time is distance over the character's speed; for example, 2 units at speed 4 gives 0.5
    // s, and the wait below lasts just as long, so later steps run after arrival.
    float time = dist / playerClass.GetMoveSpeed();

    playerTransform.DOKill();
    playerTransform.DOMove(_thisTransform.position, time);
    
    yield return new WaitForSeconds(time);

    try
    {
      Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.goalTriggerButton);
    }
    catch
    {}
    
    playerClass.prevEndTrans = playerClass.curPlayerNode.tileObj.transform;
    
    if (playerClass.GetJumpMode())
    {
      playerClass.SetJumpMode(false);
    }
    
    Singleton<GameManager>.Instance.FocusOn(playerClass.GetTransform().position, 0.5f, false);
    playerClass.waitTime = 2.5f;
    playerClass.GetFSM().ChangeState(PlayerState.Wait.instance);

    playerClass.anim.CrossFade("Goal", 0.1f);
    playerClass.anim.SetBool("Goal", true);
    
    yield return new WaitForSeconds(1.0f);
    
    Singleton<GameManager>.Instance.tempCameraFix = false;
    Singleton<GameManager>.Instance.FocusOnPingPong(goal.transform.position);

    goal.transform.FindChild("Gate").SendMessage("GoalEnable");

    // Clearing the flag here stops a second press after the sequence.
    isEnabled = false;

		// _isGoalEnd latches to true, so the event fires at most once per Start.
		if (Singleton<Tutorial>.Instance != null && _isGoalEnd == false && Singleton<Tutorial>.Instance.GetType().Name.Contains("1_1"))
		{
			OnGoalButtonEnd();
			_isGoalEnd = true;
		}
  }
}
