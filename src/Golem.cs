/*
 * Runs a golem that waits on its home tile, watches its altars, and relights any altar whose fire
 * is out before walking back home. MyUpdate runs once per frame and chooses the goal: home, or the
 * position of one altar. FindPath runs AStar.FindPathGolem on copies of the start and goal grid
 * nodes, then restarts MovePath. MovePath takes one step and calls FindPath again, so the golem
 * replans after every node or after a one-second wait when it is blocked. The golem marks the grid
 * node it occupies as Golem and clears its previous node. Save and load keep a snapshot of nodes,
 * goal, rotation and timers, and after a load MyUpdate takes a separate recovery branch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Golem : MonoBehaviour
{
  #region data

  #region global
  private GameManager _gameManager;
  private Transform _thisTransform;
  //골렘 발소리
  public AudioSource _audio;
  #endregion

  #region reference
  //골렘이 목표를 찾을때 Open-LIst와 Colsed-List에 노드를 집어넣는 클래스
  //open-list에서는 비용순으로 오름차순 정렬
  public PriorityQueue closedList;
  public PriorityQueue openList;
  #endregion

  #region alpha
  //start
  //골렘이 시작할때 바라보는 각도
  private Vector3 firstAngle;
  /// <summary>
  /// Spawn position; it is also the return goal, and its node index is what counts as being at
  /// home.
  /// </summary>
  private Vector3 homePosition;
  /// <summary>
  /// Current target, either homePosition or one entry of altarPosition; MyUpdate compares it by
  /// value to choose a branch.
  /// </summary>
  private Vector3 goalPosition;
  /// <summary>
  /// Position of the node being walked to; MoveTo loops until the golem's position, flattened to y
  /// = 0, is within 0.1 of it.
  /// </summary>
  private Vector3 goalNodePosition;

  //골렘이 목표를 찾기 위한 경로 노드를 저장하는 곳
  public ArrayList pathArray;

  public Altar[] altar = new Altar[1];
  /// <summary>
  /// Filled in Start with the positions of the non-null altars, in array order.
  /// </summary>
  private List<Vector3> altarPosition = new List<Vector3>();

  /// <summary>
  /// startNode and goalNode are copies handed to A*; curNode and prevNode are the grid nodes whose
  /// character mark this class maintains.
  /// </summary>
  private Node startNode;
  private Node goalNode;
  private Node homeNode;
  private Node prevNode;
  private Node curNode;

  /// <summary>
  /// Scales the footstep intervals in MoveTo: 0.434 on normal tiles, 0.868 on slow tiles.
  /// </summary>
  private float _offset;
  private float _moveSpeed;

  /// <summary>
  /// timer counts sensing time at home, and the golem leaves after more than 2 s; altarOntimer
  /// counts time at a lit altar, and the golem heads home after 2.5 s.
  /// </summary>
  private float timer;
  private float altarOntimer;

  private Animator anim;

  private bool _onSlowTile;

  private float _time;
  private float _count;
  
  private bool _isfireSound;  //골렘이 depressed 할 때 사운드
  #endregion
  
  #region load
  private ValueRepository<Node>  _nodeRepository = new ValueRepository<Node>();
  private ValueRepository<string> _animationRepository = new ValueRepository<string>();
  private TransformRepository _transformRepository = new TransformRepository();
  private ValueRepository<float> _timeRepository = new ValueRepository<float>();

  private bool _isSave;
  /// <summary>
  /// Set by LoadInformation; while it is true MyUpdate uses its recovery branch.
  /// </summary>
  private bool _isLoad;

  private string _currentAnim;

  /// <summary>
  /// Index of the altar currently targeted, or -1 when none. The first MyUpdate case requires -1,
  /// so only one altar is pursued at a time.
  /// </summary>
  private int altarNumber = -1;
  #endregion

  /// <summary>
  /// Set in MovePath when a player character blocks the next node. While it is true,
  /// blockGolemTimer grows and is reported to AchievementManager, until 10 s have passed.
  /// </summary>
  private bool meetPlayer=false;
  private float blockGolemTimer = 0f;
  #endregion

  #region method

  public Node GetCurNode()
  {
    return curNode;
  }
  
  public void SetOnSlowTile(bool on)
  {
    _onSlowTile = on;
  }

  public bool GetOnSlowTile()
  {
    return _onSlowTile;
  }

  /// <summary>
  /// A slow tile halves the walk animation speed (only while Walk is set) and doubles the footstep
  /// offset; the caller supplies the new speed.
  /// </summary>
  public void SetMoveSpeed(float moveSpeed, bool isSlow)   
  {
    if (isSlow == false)
    {
      if (anim.GetBool("Walk"))
      {
        anim.speed = 1.0f;
      }

      _offset = 0.434f;
    }
    else
    {
      if (anim.GetBool("Walk"))
      {
        anim.speed = 0.5f;
      }

      _offset = 0.868f;
    }

    _moveSpeed = moveSpeed;
  }

  public float GetMoveSpeed()
  {
    return _moveSpeed;
  }

  #endregion

  void Start()
  {
    // 매니저를 사용할 수 없는 환경(에디터)에서는 실행할 필요가 없으무루
    if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
    {
      _gameManager = Singleton<GameManager>.Instance;
      _thisTransform = transform;

      RegisterEvent();
      _time = 0;
      _count = 0;

      firstAngle = _thisTransform.eulerAngles;
      homePosition = _thisTransform.position;

      //골렘이 제단의 위치를 저장
      for (int i = 0; i < altar.Length; i++)
      {
        if (altar[i] != null)
        {
          altarPosition.Add(altar[i].transform.position);
        }
      }

      goalPosition = homePosition;

      // The home node is the grid node under the spawn position.
      int curIndex = Singleton<GridManager>.Instance.GetGridIndex(homePosition);
      homeNode = Singleton<GridManager>.Instance.GetNode(curIndex);
      curNode = homeNode;
      prevNode = homeNode;

      _isfireSound = false;

      //골렘 애니메이션 
      anim = GetComponent<Animator>();
      _isLoad = false;
      
      // The starting speed is 0.315 of the game move speed, or half that on a slow tile. For
      // example, moveSpeed 4 gives 1.26 or 0.63 units per second.
      if (curNode.GetNodeType() == NodeType.SlowTile)
      {
        _moveSpeed = _gameManager.moveSpeed * 0.1575f;
        _offset = 0.868f;
      }
      else
      {
        _moveSpeed = _gameManager.moveSpeed * 0.315f;
        _offset = 0.434f;
      }

      // Started by name, so LoadInformation can restart it the same way after StopAllCoroutines.
      StartCoroutine("MyUpdate");
    }
  }

  void OnDisable()
  {
    if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
    {
      ReleaseEvent();
    }
  }

  /// <summary>
  /// Each loop pass is one frame, because of the yield at the end.
  /// </summary>
  IEnumerator MyUpdate()
  {
    while (true)
    {
      if(meetPlayer==true)
      {
        blockGolemTimer += Time.deltaTime;

        AchievementManager.Instance.blockGolem(blockGolemTimer);

        if(blockGolemTimer>=10.0f)
        {
          meetPlayer = false;
        }
      }
      if (!_isLoad)
      {
        for (int i = 0; i < altar.Length; i++)
        {
          // Normal case: an unlit altar that is not already the goal, with no altar assigned yet.
          if (altar[i] != null && !altar[i].GetFireOnOff() && goalPosition != altarPosition[i] && altarNumber == -1)
          {
            //골렘이 홈에 있으면
            if (curNode.index == homeNode.index && timer == 0.0f)
            {
              // timer is exactly 0 only on the first frame of a visit at home, so this sensing
              // setup runs once; the increment below makes timer nonzero from then on.
              _time = 0.0f;
              _count = 0.0f;

              anim.CrossFade("StandUp", 0.1f);
              anim.SetBool("Sensing", true);
              _currentAnim = "Sensing";
 
              _isfireSound = false;
              //현재 Idle 상태라면 Idle 상태 off로
              if (anim.GetBool("Idle"))
              {
                anim.SetBool("Idle", false);
              }
              
              try
              {
                _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.golemActive);
              }
              catch{}
            }
            else if (timer > 2.0f)
            {
              //현재 Idle 상태라면 Idle 상태 off로
              if (anim.GetBool("Idle"))
              {
                anim.SetBool("Idle", false);
              }

              //Sensing 애니메이션이 작동중이라면 false로
              if (anim.GetBool("Sensing"))
              {
                anim.SetBool("Sensing", false);
                _currentAnim = string.Empty;
              }

              //MakeFire 애니메이션이 작동중이라면 false로
              if (anim.GetBool("MakeFire"))
              {
                anim.SetBool("MakeFire", false);
                _currentAnim = string.Empty;
              }

              //골렘이 walk 상태로 바뀌고 가야할 경로를 찾음
              goalPosition = altarPosition[i];
              FindPath(_thisTransform.position, goalPosition);

              timer = 0.0f;
              altarNumber = i;
            }

            // Runs every frame in this case, including right after the reset, so the sensing setup
            // does not repeat.
            timer += Time.deltaTime;
          }
          else if (altar[i] != null && !altar[i].GetFireOnOff() && goalPosition == homePosition && altarNumber != i)
          {
            if (anim.GetBool("Idle"))
            {
              anim.SetBool("Idle", false);
            }

            if (anim.GetBool("Sensing"))
            {
              anim.SetBool("Sensing", false);
              _currentAnim = string.Empty;
            }

            if (anim.GetBool("MakeFire"))
            {
              anim.SetBool("MakeFire", false);
              _currentAnim = string.Empty;
            }

            goalPosition = altarPosition[i];
            FindPath(_thisTransform.position, goalPosition);

            altarNumber = i;
          }
          else if (altar[i] != null && altar[i].GetFireOnOff() && goalPosition != homePosition && altarNumber == i)
          {
            if (anim.GetBool("Idle"))
            {
              anim.SetBool("Idle", false);
            }

            _time = 0.0f;
            _count = 0.0f;

            anim.SetBool("MakeFire", true);
            _currentAnim = "MakeFire";

            if (altarOntimer > 2.5f)
            {
              anim.CrossFade("Wait", 0.1f);
              anim.SetBool("MakeFire", false);
              _currentAnim = "Wait";

              //골렘이 홈으로 돌아감
              goalPosition = homePosition;
              FindPath(_thisTransform.position, goalPosition);
            }

            // The relight sound plays once at 0.6 s; the flag is cleared again when sensing
            // starts.
            if (altarOntimer >= 0.6f && !_isfireSound)
            {
              try
              {
                _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.fireTurnOn);
                _isfireSound = true;
              }
              catch{}
            }

            altarOntimer += Time.deltaTime;
          }          
        }
      }
      else
      {
        // Recovery after load: if any altar is lit, resume toward the restored goal, or just reset
        // timers when already home, and leave recovery.
        bool altarOff = false;
        for (int i = 0; i < altar.Length; i++)
        {
          //장작불이 탔을경우 
          if (altar[i] != null && altar[i].GetFireOnOff())
          {
            altarOff = true;

            if (curNode.index != homeNode.index)
            {
              FindPath(_thisTransform.position, goalPosition);
            }
            else
            {
              ResetAnimAndTimer();
            }
            _isLoad = false;
            break;
          }
        }

        //장작불이 안타있으면
        if(!altarOff)
        {
          // No altar lit but one was assigned: sense again and walk back to it; recovery ends only
          // when the golem departs.
          if (altarNumber != -1)
          {
            for (int i = 0; i < altar.Length; i++)
            {
              if (altar[i] != null && altarNumber == i && !altar[i].GetFireOnOff())
              {
                //골렘이 홈에 있으면
                if (curNode.index == homeNode.index && timer == 0.0f)
                {
                  _time = 0.0f;
                  _count = 0.0f;

                  anim.CrossFade("StandUp", 0.1f);
                  anim.SetBool("Sensing", true);
                  _currentAnim = "Sensing";

                  _isfireSound = false;
                  //현재 Idle 상태라면 Idle 상태 off로
                  if (anim.GetBool("Idle"))
                  {
                    anim.SetBool("Idle", false);
                  }

                  try
                  {
                    _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.golemActive);
                  }
                  catch{}
                }
                else if (timer > 2.0f)
                {
                  //현재 Idle 상태라면 Idle 상태 off로
                  if (anim.GetBool("Idle"))
                  {
                    anim.SetBool("Idle", false);
                  }

                  //Sensing 애니메이션이 작동중이라면 false로
                  if (anim.GetBool("Sensing"))
                  {
                    anim.SetBool("Sensing", false);
                    _currentAnim = string.Empty;
                  }

                  //MakeFire 애니메이션이 작동중이라면 false로
                  if (anim.GetBool("MakeFire"))
                  {
                    anim.SetBool("MakeFire", false);
                    _currentAnim = string.Empty;
                  }

                  //골렘이 walk 상태로 바뀌고 가야할 경로를 찾음
                  goalPosition = altarPosition[i];
                  FindPath(_thisTransform.position, goalPosition);

                  timer = 0.0f;
                  altarNumber = i;
                  _isLoad = false;
                }

                timer += Time.deltaTime;
              }
            } 

          }
          else
          {
            // No altar assigned: the same sensing start as the normal case, but without the
            // altarNumber check.
            for (int i = 0; i < altar.Length; i++)
            {
              if (altar[i] != null && !altar[i].GetFireOnOff() && goalPosition != altarPosition[i])
              {
                //골렘이 홈에 있으면
                if (curNode.index == homeNode.index && timer == 0.0f)
                {
                  _time = 0.0f;
                  _count = 0.0f;

                  anim.CrossFade("StandUp", 0.1f);
                  anim.SetBool("Sensing", true);
                  _currentAnim = "Sensing";

                  _isfireSound = false;
                  //현재 Idle 상태라면 Idle 상태 off로
                  if (anim.GetBool("Idle"))
                  {
                    anim.SetBool("Idle", false);
                  }

                  try
                  {
                    _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.golemActive);
                  }
                  catch{}
                }
                else if (timer > 2.0f)
                {
                  //현재 Idle 상태라면 Idle 상태 off로
                  if (anim.GetBool("Idle"))
                  {
                    anim.SetBool("Idle", false);
                  }

                  //Sensing 애니메이션이 작동중이라면 false로
                  if (anim.GetBool("Sensing"))
                  {
                    anim.SetBool("Sensing", false);
                    _currentAnim = string.Empty;
                  }

                  //MakeFire 애니메이션이 작동중이라면 false로
                  if (anim.GetBool("MakeFire"))
                  {
                    anim.SetBool("MakeFire", false);
                    _currentAnim = string.Empty;
                  }

                  //골렘이 walk 상태로 바뀌고 가야할 경로를 찾음
                  goalPosition = altarPosition[i];
                  FindPath(_thisTransform.position, goalPosition);

                  timer = 0.0f;
                  altarNumber = i;
                }

                timer += Time.deltaTime;
              }
            }  
          }
        }
      }

      // Waits one frame.
      yield return true;
    }
  }

  void FindPath(Vector3 from, Vector3 to)
  {
    // Both positions are turned into grid indices, so the path runs between the tiles containing
    // them.
    int fromIndex = Singleton<GridManager>.Instance.GetGridIndex(from);
    int toIndex = Singleton<GridManager>.Instance.GetGridIndex(to);
    

    startNode = Singleton<GridManager>.Instance.GetNode(fromIndex).Copy();
    goalNode = Singleton<GridManager>.Instance.GetNode(toIndex).Copy();

    pathArray = AStar.FindPathGolem(openList, closedList, startNode, goalNode);

    // MovePath calls this as its last step, so each call replaces the finished walker with a fresh
    // one for the next node.
    StopCoroutine("MovePath");
    StartCoroutine("MovePath");
  }

  IEnumerator MovePath()
  {
    // pathArray[0] is treated as the current node and pathArray[1] as the next step, so a path
    // needs at least two entries to move.
    if (pathArray != null && pathArray.Count > 1)
    {
      //골렘 움직이는 애니메이션은 한번만 나올 수 있도록
      if (!anim.GetBool("Wait"))
      {
        anim.CrossFade("Walk", 0.1f);
        anim.SetBool("Walk", true);
        _currentAnim = "Walk";
      }

      //다음 노드의 정보, 노드의 타입, 노드 트리거 정보, 노드의 캐릭터 정보 및 방향을 가져옴
      Node node = (Node)pathArray[1];

      NodeType nodeType = node.GetNodeType();
      NodeTrigger nodeTrigger = node.GetNodeTrigger();
      NodeCharacter nodeCharacter = node.GetNodeCharacter();

      Vector3 dir = Vector3.Normalize(node.position - curNode.position);

      //현재 골렘이 있는 위치와 이동해야하는 다음 노드의 거리를 구함
      float dist = Vector3.Distance(new Vector3(_thisTransform.position.x, 0, _thisTransform.position.z),
                                    new Vector3(node.position.x, 0, node.position.z));

      _thisTransform.DOKill();
      _thisTransform.DOLookAt(_thisTransform.position + dir, 0.5f);

      //노드의 타입이 NONE, INCLINE, SLOW_TILE이고 트리거 정보가 NONE, DOOR, OPEN_WALL이며 노드에 캐릭터가 없으면 이동
      if ((nodeType == NodeType.None || nodeType == NodeType.Incline || nodeType == NodeType.SlowTile)
        && (nodeTrigger == NodeTrigger.Empty || nodeTrigger == NodeTrigger.Door || nodeTrigger == NodeTrigger.OpenWall)
        && nodeCharacter == NodeCharacter.Empty)
      {
        meetPlayer = false;
        if (anim.GetBool("Wait"))
        {
          anim.SetBool("Wait", false);
          _currentAnim = string.Empty;
        }

        anim.CrossFade("Walk", 0.1f);
        anim.SetBool("Walk", true);
        _currentAnim = "Walk";

        //다음에 이동해야할 노드로 골렘의 상황을 바꿈
        changeIndex(node);
        // The next tile is marked before the tween starts, so it counts as occupied during the
        // move.
        MarkObstacle();

        //이동해서는 안되며 현재 골렘의 목표 위치
        goalNodePosition = node.position;

        //골렘 이동
        _thisTransform
          .DOMoveX(node.position.x, dist / _moveSpeed)
          .SetEase(Ease.Linear);
        _thisTransform
          .DOMoveZ(node.position.z, dist / _moveSpeed)
          .SetEase(Ease.Linear);

        //움직이는 코루틴
        yield return StartCoroutine("MoveTo");

        //골렘의 현재 위치에서 목표 위치까지의 경로를 찾음
        FindPath(_thisTransform.position, goalPosition);
      }
      //제단인 경우
      else if (nodeTrigger == NodeTrigger.FireAltar)
      {
        meetPlayer = false;
        //주인공이 뒤늦게 달려오다가 제단에 부딪칠 경우에 대한 처리
        yield return new WaitForSeconds(0.2f);

        node.triggerObj.GetComponent<Altar>().SetFireOn();
      }
      else
      {
        if (nodeCharacter == NodeCharacter.Mongdang || nodeCharacter == NodeCharacter.Duckchun)
        {
          meetPlayer = true;
        }
        else
        {
          meetPlayer = false;
        }
        //골렘이 wait으로 상황 바꿈
        anim.SetBool("Walk", false);
        _currentAnim = string.Empty;

        anim.CrossFade("Wait", 0.1f);
        anim.SetBool("Wait", true);
        _currentAnim = "Wait";

        yield return new WaitForSeconds(1.0f);

        //골렘의 현재 위치에서 목표 위치까지의 경로를 찾음
        FindPath(_thisTransform.position, goalPosition);
      }
    }
    else if (altarNumber != -1 && curNode.index == homeNode.index && goalNode.index == homeNode.index)
    {
      //제단의 장작불이 다 타면 timer와 Animation 초기화
      ResetAnimAndTimer();

      //골렘의 회전 초기화
      _thisTransform.DOLocalRotate(firstAngle, 0.25f, RotateMode.Fast);

      altarNumber = -1;

      anim.CrossFade("Idle", 0.1f);
      anim.SetBool("Idle", true);
    }
    else
    {
      anim.SetBool("Wait", true);
      _currentAnim = "Wait";

      ResetAnimAndTimer();

      //골렘의 현재 위치에서 목표 위치까지의 경로를 찾음
      yield return new WaitForSeconds(1.0f);

      FindPath(_thisTransform.position, goalPosition);
    }
  }


  void changeIndex(Node node)
  {
    // Only the references change here; MarkObstacle updates the grid marks.
    prevNode = curNode;
    curNode = node;
  }

  /// <summary>
  /// Claims curNode if it is empty, and releases prevNode only if the golem marked it and it is a
  /// different node.
  /// </summary>
  void MarkObstacle()
  {
    if (curNode.GetNodeCharacter() == NodeCharacter.Empty)
    {
      curNode.SetNodeCharacter( NodeCharacter.Golem );
    }

    if (prevNode.GetNodeCharacter() == NodeCharacter.Golem && curNode.index != prevNode.index)
    {
      prevNode.SetNodeCharacter( NodeCharacter.Empty );
    }

    //Slow 타일이 아니며 이전에 Slow 타일 위에 서 있었다면 분기
    if (curNode.GetNodeType() != NodeType.SlowTile && GetOnSlowTile())
    {
      SetOnSlowTile(false);
      SetMoveSpeed(_gameManager.moveSpeed * 0.315f, false);
    }
  }

  void ResetAnimAndTimer()
  {
    anim.ResetTrigger("Sensing");
    anim.ResetTrigger("Walk");
    anim.ResetTrigger("MakeFire");
    // Clears both the sensing and the altar timers, which restarts the home and altar timing in
    // MyUpdate.
    timer = 0.0f;
    altarOntimer = 0.0f;
  }

  /// <summary>
  /// Footsteps alternate between 1.33 and 1.1 times _offset, switched by _count. At offset 0.434
  /// that is about 0.58 s and then 0.48 s, each followed by a short extra pause.
  /// </summary>
  IEnumerator MoveTo()
  {
    while (Vector3.Distance(new Vector3(_thisTransform.position.x, 0, _thisTransform.position.z), goalNodePosition) > 0.1f)
    {
      yield return true;
      _time += Time.smoothDeltaTime;
      if (_count < 1.0f)
      {
        if (_time >= 1.33f * _offset)
        {
          try
          {
            _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.golemWalk);
          }
          catch{}
          _time = 0.0f;
          _count++;
          yield return new WaitForSeconds(0.33f * _offset);

        }
      }
      else
      {
        if (_time >= 1.1f * _offset)
        {
          try
          {
            _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.golemWalk);
          }
          catch{}
          _count = 0.0f;
          _time = 0.0f;
          yield return new WaitForSeconds(0.24f * _offset);
        }
      }
        

    }
  }

  IEnumerator WaitPlay(AudioClip clip, float time)
  {
    yield return new WaitForSeconds(time);
    _audio.PlayOneShot(clip);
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

  /// <summary>
  /// A missing animation name is saved as "Idle". The time list order is timer, altarOntimer,
  /// altarNumber (as a float), then the current node index.
  /// </summary>
  private void SaveInformation()
  {
    _isSave = true;

    //골렘 애니메이션
    if (_currentAnim == null)
    {
      _currentAnim = "Idle";
    }

    _animationRepository.Value = _currentAnim;

    //골렘의 목표 위치, 각도
    _transformRepository.SaveInformation(goalPosition, _thisTransform.localRotation);

    //골렘의 다음 목표 노드
    _nodeRepository.ValueList = new List<Node>();

    _nodeRepository.ValueList.Add(curNode);
    _nodeRepository.ValueList.Add(prevNode);

    //골렘의 timer, altarOnTimer
    _timeRepository.ValueList = new List<float>();

    _timeRepository.ValueList.Add(timer);
    _timeRepository.ValueList.Add(altarOntimer);
    _timeRepository.ValueList.Add(altarNumber);

    _timeRepository.ValueList.Add(curNode.index);
  }

  /// <summary>
  /// Loads only if a save exists. It releases the occupied tile, stops every coroutine and tween,
  /// then puts the golem back on the saved node, one unit above its floor.
  /// </summary>
  public void LoadInformation()
  {
    if (_isSave)
    {
      _isLoad = true;

      //골렘이 있던 노드의 정보 클리어
      if (curNode.GetNodeCharacter() == NodeCharacter.Golem)
      {
        curNode.SetNodeCharacter(NodeCharacter.Empty);
      }

      StopAllCoroutines();
      _thisTransform.DOKill();

      curNode = _nodeRepository.ValueList[0];
      prevNode = _nodeRepository.ValueList[1];

      curNode.SetNodeCharacter(NodeCharacter.Golem);
      _thisTransform.localPosition = new Vector3(curNode.position.x, curNode.GetFloor() + 1.0f, curNode.position.z);
      _thisTransform.localRotation = _transformRepository.Rotation;

      // changeIndex(curNode) makes prevNode equal to curNode, so MarkObstacle clears no tile and
      // only rechecks slow-tile speed.
      changeIndex(curNode);
      MarkObstacle();

      goalPosition = _transformRepository.Position;
      // The path is dropped; MyUpdate's recovery branch calls FindPath again.
      pathArray = null;

      timer = _timeRepository.ValueList[0];
      altarOntimer = _timeRepository.ValueList[1];
      // altarNumber was stored in the float list, so it is cast back to an int.
      altarNumber = (int)_timeRepository.ValueList[2];

      StartCoroutine("MyUpdate");
    }
  }
  #endregion
}
