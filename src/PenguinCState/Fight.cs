/*
 * Runs a PenguinC's fight as a single shared state object for the penguin's state machine. Enter
 * records the state, snaps the penguin onto its grid node, claims that node and may start the
 * attack coroutine. Excute runs each update: it checks the target, faces it and hands off to Idle
 * or Targetting when the target is gone or dead, too far away, or two floors apart. The coroutine
 * plays one of two attacks and then either kills the player or breaks up a rival penguin's fight.
 * Exit stops the coroutine through the handle stored in fightRoutine and clears both attack flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PenguinCState
{
	public class Fight : State<PenguinC>
	{
		/// <summary>
		/// Created on first use and shared by every PenguinC, so the fields below are shared by all
		/// of them too.
		/// </summary>
		private static Fight _ins = null;

		public static Fight instance
		{
			get {
				if (_ins == null) {
					_ins = new Fight ();
				}
				return _ins;
			}
		}

		private int index;
		private int row;
		private int col;
		private Node node;
		/// <summary>
		/// Starts at infinity and is kept between Excute calls, so a penguin whose transform is
		/// null reuses the last distance measured.
		/// </summary>
		private float targetDist = float.PositiveInfinity;

		public override void Enter (PenguinC penguinC)
		{
			penguinC.curState = PenguinStateType.Fight;
			// PositionSetting must run before SetType, because SetType reads the node fields that
			// PositionSetting updates.
			PositionSetting (penguinC);
			SetType (penguinC);

			penguinC.EmptyNoticeMark ();

			if (penguinC.GetTarget () != null) {
				// For these tags the attack starts only if a player exists and the penguin is not
				// on a Jumping node; any other target, such as a rival penguin, is attacked at
				// once.
				if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") || penguinC.GetTarget().CompareTag("MongdangShadow")) {
					if (penguinC.GetPlayer () != null && penguinC.curPenguinNode.GetNodeType () != NodeType.Jumping) {
						penguinC.fightRoutine = penguinC.StartCoroutine (FightAnimation (penguinC));
					}

				} else {
					penguinC.fightRoutine = penguinC.StartCoroutine (FightAnimation (penguinC));
				}
			}
		}

		public override void Excute (PenguinC penguinC)
		{
			if (penguinC.GetTarget () != null) {
				// A dead player ends the fight at once; the early return skips the distance and
				// floor checks for this update.
				if (penguinC.GetPlayer () != null && penguinC.GetPlayer ().curState == PlayerStateType.Die) {
					penguinC.SetTarget (null);
					penguinC.GetFSM ().ChangeState (Idle.instance);
					return;
				}
				if (penguinC.GetTransform () != null) {
					Node targetNode = Singleton<GridManager>.Instance.GetNode (penguinC.GetTarget ().transform.position);
					// The distance is measured between grid node centres, not raw positions, so it
					// changes only in node-sized steps.
					targetDist = Vector3.Distance (penguinC.curPenguinNode.position, targetNode.position);

					// The look point keeps the penguin's own height, so the penguin turns only
					// around the vertical axis.
					penguinC.GetTransform ().LookAt (new Vector3 (penguinC.GetTarget ().transform.position.x, penguinC.GetTransform ().position.y, penguinC.GetTarget ().transform.position.z));
					penguinC.RotationNoticeMark ();
				}

				// Beyond 3.5 units the target is out of reach, so a distance of 4.0, for example,
				// hands off to Targetting.
				if(targetDist > 3.5f) {
					penguinC.GetFSM ().ChangeState (Targetting.instance);
				}
				else if (targetDist > 5.5f) {
					penguinC.GetFSM().ChangeState(Idle.instance);
				}

				if (penguinC.GetTarget ().CompareTag ("Mongdang") || penguinC.GetTarget ().CompareTag ("Duckchun") || penguinC.GetTarget ().CompareTag ("MongdangShadow")) {
					if (penguinC.GetPlayer() != null) {
						if (penguinC.curPenguinNode.GetNodeType () != NodeType.Jumping) {
							// A floor gap of exactly 2 (for example floors 1 and 3) sends the
							// penguin back to Targetting.
							if (Mathf.Abs (penguinC.curPenguinNode.GetFloor () - penguinC.GetPlayer().curPlayerNode.GetFloor ()) == 2) {
								penguinC.GetFSM().ChangeState(Targetting.instance);
							}
						} else {
							penguinC.GetFSM ().ChangeState (Idle.instance);
						}
					}
				} else if (penguinC.GetTarget ().CompareTag ("PenguinA")) {
					if (penguinC.GetPenguinA () && Mathf.Abs (penguinC.curPenguinNode.GetFloor () - penguinC.GetPenguinA ().curPenguinNode.GetFloor ()) == 2) {
						penguinC.GetFSM ().ChangeState (Targetting.instance);
					}
				} else {
					// Any tag other than the player tags and PenguinA is handled as a PenguinB
					// target.
					if (penguinC.GetPenguinB () && Mathf.Abs (penguinC.curPenguinNode.GetFloor () - penguinC.GetPenguinB ().curPenguinNode.GetFloor ()) == 2) {
						penguinC.GetFSM ().ChangeState (Targetting.instance);
					}
				}
			} else {
				penguinC.GetFSM().ChangeState(Idle.instance);
			}
		}

		public override void Exit (PenguinC penguinC)
		{
			penguinC.prevState = PenguinStateType.Fight;
			// Stopping by name only affects coroutines started with that string; the attack here
			// is started from an IEnumerator, so it is stopped through its stored handle.
			penguinC.StopCoroutine ("FightAnimation");
			if (penguinC.fightRoutine != null) {
				penguinC.StopCoroutine (penguinC.fightRoutine);
				penguinC.fightRoutine = null;
			}
			if (penguinC.anim.GetBool ("Attack01"))
				penguinC.anim.SetBool ("Attack01", false);
			if (penguinC.anim.GetBool ("Attack02"))
				penguinC.anim.SetBool ("Attack02", false);
		}

		IEnumerator FightAnimation(PenguinC penguinC) {
			// The integer Random.Range excludes its upper bound, so kind is "1" or "2", which
			// selects Attack01 or Attack02.
			string kind = UnityEngine.Random.Range (1, 3).ToString ();
			penguinC.anim.CrossFade ("Attack0" + kind, 0.1f);
			penguinC.anim.SetBool ("Attack0" + kind, true);

			// In total, attack 1 waits 0.46 + 0.23 = 0.69 s before it lands, and attack 2 waits
			// 0.5 + 0.25 = 0.75 s.
			if (kind.Equals ("1"))
				yield return new WaitForSeconds (0.46f);
			else
				yield return new WaitForSeconds (0.5f);

			// This re-checks after the wait, since the penguin may have left Fight or lost its
			// target in the meantime.
			if (penguinC.curState == PenguinStateType.Fight && penguinC.GetTarget () != null) {
				// These targets are matched against GameManager's objects by identity, not by tag
				// as in Enter.
				if (penguinC.GetTarget().Equals(Singleton<GameManager>.Instance.mongdang) || penguinC.GetTarget().Equals(Singleton<GameManager>.Instance.duckchun)) {
					// The hit lands only if the player is not GoalIn and is within one floor (gap
					// below 2).
					if (penguinC.GetPlayer () != null && penguinC.GetPlayer().curState != PlayerStateType.GoalIn &&
						Mathf.Abs(penguinC.curPenguinNode.GetFloor () - penguinC.GetPlayer().curPlayerNode.GetFloor ()) < 2) {
						if (kind.Equals ("1"))
							yield return new WaitForSeconds (0.23f);
						else
							yield return new WaitForSeconds (0.25f);

						// Waits one frame at a time while the player is in Wait or AutoMove; the
						// player may disappear during this wait.
						while(penguinC.GetPlayer () != null && (penguinC.GetPlayer ().curState == PlayerStateType.Wait || 
							penguinC.GetPlayer ().curState == PlayerStateType.AutoMove))
							yield return null;
						
						if(penguinC.GetPlayer () == null) {
							yield break;
						} 

						// All conditions are checked again after the wait, and nothing happens
						// while GameManager is loading.
						if (penguinC.curState == PenguinStateType.Fight && penguinC.GetPlayer().curState != PlayerStateType.Wait && 
							penguinC.GetPlayer().curState != PlayerStateType.AutoMove && 
							penguinC.GetPlayer().curState != PlayerStateType.GoalIn &&
							!Singleton<GameManager>.Instance._isLoading) 
						{
							penguinC.GetPlayer ().ChangeToDie ();
							penguinC.StartCoroutine (penguinC.GoHome ());
							penguinC.InitPlayerTargetRowCol ();
							try {
								AchievementManager.Instance.DamagedCount ();
							} catch {
							}
						}
					}
				} else {
					if (kind.Equals ("1"))
						yield return new WaitForSeconds (0.23f);
					else
						yield return new WaitForSeconds (0.25f);

					// A rival penguin target is sent back to Idle, turned to face this penguin and
					// has its fight stopped.
					if (penguinC.GetTarget ().CompareTag ("PenguinA")) {
						penguinC.GetPenguinA ().ChangeIdle ();
						penguinC.GetPenguinA ().GetTransform ().LookAt (penguinC.gameObject.transform);
						penguinC.GetPenguinA ().StopFight ();
						penguinC.RotationNoticeMark ();
					}
					if (penguinC.GetTarget ().CompareTag ("PenguinB")) {
						penguinC.GetPenguinB ().ChangeIdle ();
						penguinC.GetPenguinB ().GetTransform ().LookAt (penguinC.gameObject.transform);
						penguinC.GetPenguinB ().StopFight ();
						penguinC.RotationNoticeMark ();
					}
					penguinC.SetPriorityIntensity(PriorityIntensity.low);
					penguinC.GetFSM ().ChangeState (Idle.instance);
				}
				// The target row and column are reset after both outcomes, but only when the check
				// after the first wait passed.
				penguinC.InitPenguinTargetRowCol ();
			}
		}

		/// <summary>
		/// Maps the transform to a grid index and node. On the first run (prevState None) both node
		/// fields point to that node; later, the current node moves into prev only when the index
		/// has changed.
		/// </summary>
		private void PositionSetting(PenguinC penguinC)
		{
			index = Singleton<GridManager>.Instance.GetGridIndex (penguinC.GetTransform().position);
			node = Singleton<GridManager>.Instance.GetNode (index);
			if (penguinC.prevState == PenguinStateType.None) {
				penguinC.prevPenguinNode = node;
				penguinC.curPenguinNode = node;
			} else {
				if (penguinC.curPenguinNode.index != index) {
					penguinC.prevPenguinNode = penguinC.curPenguinNode;
					penguinC.curPenguinNode = node;
				}
			}
		}

		/// <summary>
		/// Claims the current node if it is empty, and frees the previous node if this penguin
		/// still marks it and it is a different node. It then sets prev to cur, so the next move
		/// starts from here.
		/// </summary>
		private void SetType (PenguinC penguinC)
		{
			if (penguinC.curPenguinNode.GetNodeCharacter () == NodeCharacter.Empty) {
				penguinC.curPenguinNode.SetNodeCharacter (NodeCharacter.PenguinC);
				penguinC.curPenguinNode.charObj = penguinC.gameObject;
			}

			if (penguinC.prevPenguinNode.GetNodeCharacter () == NodeCharacter.PenguinC &&
			    penguinC.prevPenguinNode.index != penguinC.curPenguinNode.index) {
				penguinC.prevPenguinNode.SetNodeCharacter (NodeCharacter.Empty);
				penguinC.prevPenguinNode.charObj = null;
			}

			penguinC.prevPenguinNode = penguinC.curPenguinNode;
		}


	}
}
