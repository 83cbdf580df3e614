/*
 * Implements the FSM's Move state for StoryPenguin as one shared singleton that keeps all
 * per-player data on the player. Enter plans a path with A*, and MovePath takes exactly one grid
 * step toward the next node, then plans again from scratch, so grid changes are seen at every
 * step. Each step updates which node the player occupies and its facing. Blocked nodes, goals,
 * doors and boxes end the walk or fire GameManager triggers, and Exit stops the running coroutines
 * and clears the path.
 */
using UnityEngine;
using System.Collections;

namespace StoryPenguinState{
	public class Move : State<StoryPenguin> {

		//pengu,puffle,mongdang 공유
		public Move() {}
		/// <summary>
		/// Created lazily on first access; it holds no fields of its own, so one instance can serve
		/// every player.
		/// </summary>
		private static Move _ins = null;
		public static Move instance{
			get{
				if(_ins == null) {
					_ins = new Move(); 
				}
				return _ins;
			}
		}

		//플레이어가 이동하기 시작했을 때 호출
		public override void Enter(StoryPenguin player) {
			player.curState = PlayerStateType.Move;
			FindPath(player);
			player.anim.speed = player.GetAnimationSpeed();
			if(!player.walkAudio.isPlaying && player.prevState != PlayerStateType.Move && player.prevState != PlayerStateType.AutoMove) {
				player.walkAudio.Play();
			}
		}

		//플레이어가 이동하는 행동을 할 때 호출
		public override void Excute(StoryPenguin player) {
			// The Run bool guards the Play call, so the clip is started once rather than restarted
			// on every Excute call.
			if(player.anim.GetBool("Run") == false) {
				player.anim.SetBool("Idle",false);
				player.anim.Play("Run");
				player.anim.SetBool("Run",true);
			}
			
		}

		//상태가 종료될 때 호출됨.
		public override void Exit(StoryPenguin player) {
			// Stopping by name works only because MoveTo is always started by name. MovePath is
			// started from an IEnumerator, so it is stopped through its stored handle.
			player.StopCoroutine("MoveTo");
			if(player.moveRoutine != null) {
				player.StopCoroutine(player.moveRoutine);
				// Cleared so a later Exit does not try to stop a handle that has already finished.
				player.moveRoutine = null;
			}
			player.prevState = PlayerStateType.Move;
			if(player.pathArray != null) {
				player.pathArray.Clear();
			}
			player.anim.speed = 1.0f;
			player.walkAudio.Stop();
		}

		//새로운 경로로 찾고 이동함.
		private void FindPath(StoryPenguin player) {
			var startIndex = GridManager.Instance.GetGridIndex(player.startTrans.position);
			var goalIndex = GridManager.Instance.GetGridIndex(player.endTrans.position);
			// Start and goal are looked up from the grid cells under startTrans and endTrans, so
			// the plan always runs from those two transforms.
			player.startNode = GridManager.Instance.GetNode(startIndex).Copy();
			player.goalNode = GridManager.Instance.GetNode(goalIndex).Copy();

			player.pathArray = AStar.FindPath(player.openList, player.closedList, player.startNode, player.goalNode);
			if(player.pathArray != null && player.pathArray.Count >= 1) {
				player.prevEndTrans = player.endTrans;
				// The handle is kept so Exit can stop MovePath, which cannot be stopped by name.
				player.moveRoutine = player.StartCoroutine(MovePath(player));
			} else {
				// A null or empty path means there is nowhere to go, so the player drops to Idle
				// at once.
				player.GetFSM().ChangeState(Idle.instance);
			}
		}

		//pathArray에 있는 노드들을 확인해가며 이동함.
		//갈 수 있는 경로가 있나 확인하고, 트리거가 발생하는지도 확인함.
		private IEnumerator MovePath(StoryPenguin player) {
			while(GameManager.Instance.pause) {
				yield return null;
			}
			
			// Element 0 is treated as the current cell, so index 1 is the single step taken now.
			if(player.pathArray != null && player.pathArray.Count > 1) {
				var node = (Node)player.pathArray[1];
				var nodeType = node.GetNodeType();
				var nodeTrigger = node.GetNodeTrigger();
				var nodeCharacter = node.GetNodeCharacter();

				player.GetTransform().LookAt(node.position + Vector3.up * player.GetTransform().position.y);
				SetDirection(player,node);

				// Plain walkable tiles with a passable trigger and no character: claim the node,
				// walk to it, then replan.
				if((nodeType == NodeType.Floor
					|| nodeType == NodeType.WaterFloor 
					|| nodeType == NodeType.SlowTile
					|| nodeType == NodeType.Incline
					|| nodeType == NodeType.Conveyor
					|| nodeType == NodeType.Jumping
					|| nodeType == NodeType.DropTile) 
					&&(nodeTrigger == NodeTrigger.Empty
					|| nodeTrigger == NodeTrigger.OpenWall
					|| nodeTrigger == NodeTrigger.Warp)
					&& nodeCharacter == NodeCharacter.Empty) {
					changeIndex(player,node);
					MarkObstacle(player);
					player.moveGoal = node.position;
					// Yields until MoveTo finishes the walk to moveGoal.
					yield return player.StartCoroutine("MoveTo" , 0.0f);
					// Exit may have run during the walk; replanning only while still in Move
					// avoids restarting a stopped walk.
					if(player.curState == PlayerStateType.Move) {
						FindPath(player);
					}
				} else if((nodeTrigger != NodeTrigger.Door
						&& nodeTrigger != NodeTrigger.Portal
						) && nodeCharacter == NodeCharacter.Empty
						|| nodeType == NodeType.Water) {
					// Because && binds before ||, this branch takes any Water node, and any
					// non-door, non-portal node without a character; the walk stops here and only
					// Goal nodes or Mongdang players fire a trigger.
					if(nodeTrigger == NodeTrigger.Goal) {
						player.GetFSM().ChangeState(Idle.instance);
						GameManager.Instance.TriggerOn(player.gameObject);
					} else if(player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow")) {
						player.GetFSM().ChangeState(Idle.instance);
						GameManager.Instance.TriggerOn(player.gameObject);
					} else {
						player.GetFSM().ChangeState(Idle.instance);
					}
				} else if(nodeCharacter == NodeCharacter.Box) {
					// The box trigger is fired but the state is left unchanged, so MovePath ends
					// and no further step is taken.
					GameManager.Instance.trigger.SendMessage("TriggerOn1");
				} else if(nodeTrigger == NodeTrigger.Door) {
					if(player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow")) {
						// A Mongdang in eraser mode stops before a door that is its goal;
						// otherwise the door is walked onto like a floor tile.
						if(GameManager.Instance.eraserMode && node.index == player.goalNode.index) {
							player.GetFSM().ChangeState(Idle.instance);
							GameManager.Instance.TriggerOn(player.gameObject);
							yield break;
						}
					}

					changeIndex(player,node);
					MarkObstacle(player);
					player.moveGoal = node.position;
					yield return player.StartCoroutine("MoveTo" , 0.0f);
					if(player.curState == PlayerStateType.Move) {
						FindPath(player);
					}
				}
			} else if(player.pathArray.Count == 1) {
				// A one-node path means the player is already on the goal cell, so it only
				// re-centres there before going Idle.
				player.moveGoal = player.curPlayerNode.position;
				yield return player.StartCoroutine("MoveTo" , 0.0f);
				player.GetFSM().ChangeState(Idle.instance);
			} else {
				player.GetFSM().ChangeState(Idle.instance);
			}
		}

		//플레이어의 현재 노드, 이전 노드 인덱스를 변경함.
		private void changeIndex(StoryPenguin player,Node node) {
			player.prevPlayerNode = player.curPlayerNode;
			player.curPlayerNode = node;
		}

		//장애물을 표시하는 부분. 이전 노드에서는 장애물을 지우고,
		//새로운 노드에서는 장애물을 설정함.
		private void MarkObstacle(StoryPenguin player) {
			// The Player marker is cleared only where it is set, and set only on an empty node, so
			// other characters' markers are never overwritten.
			if(player.prevPlayerNode.GetNodeCharacter() == NodeCharacter.Player) {
				player.prevPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
				player.prevPlayerNode.charObj = null;
			}
			if(player.curPlayerNode.GetNodeCharacter() == NodeCharacter.Empty) {
				player.curPlayerNode.SetNodeCharacter(NodeCharacter.Player);
				player.curPlayerNode.charObj = player.gameObject;
			}
		}

		//플레이어의 바라볼 방향을 설정함.
		private void SetDirection(StoryPenguin player,Node node) {
			// Rows map to Left and Right, columns to Back and Forward; e.g. from row 3, col 5 to
			// row 4, col 4 gives BackRight. Moving to the same cell leaves playerDir unchanged.
			if(player.curPlayerNode.row > node.row && player.curPlayerNode.col == node.col) {
				player.playerDir = Direction.Left;
			} else if(player.curPlayerNode.row < node.row && player.curPlayerNode.col == node.col) {
				player.playerDir = Direction.Right;
			} else if(player.curPlayerNode.col > node.col && player.curPlayerNode.row == node.row) {
				player.playerDir = Direction.Back;
			} else if(player.curPlayerNode.col < node.col && player.curPlayerNode.row == node.row) {
				player.playerDir = Direction.Forward;
			} else if(player.curPlayerNode.col > node.col && player.curPlayerNode.row > node.row) {
				player.playerDir = Direction.BackLeft;
			} else if(player.curPlayerNode.col > node.col && player.curPlayerNode.row < node.row) {
				player.playerDir = Direction.BackRight;
			} else if(player.curPlayerNode.col < node.col && player.curPlayerNode.row > node.row) {
				player.playerDir = Direction.ForwardLeft;
			} else if(player.curPlayerNode.col < node.col && player.curPlayerNode.row < node.row) {
				player.playerDir = Direction.ForwardRight;
			}
		}
	}
}
