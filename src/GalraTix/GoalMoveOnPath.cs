/*
 * Walks a chain of AiWaypoint nodes from a given start. For each waypoint it installs a
 * GoalMoveToPosition sub-goal that steers the body there. This goal measures horizontal distance
 * itself and, on arrival, applies the waypoint's jump flag and wait time, then picks a random
 * successor. A waypoint with no successors makes the goal mark itself for removal.
 */
using UnityEngine;

namespace GalraTix{
  public class GoalMoveOnPath : Goal {

		private AiWaypoint m_startWaypoint;
		private float m_speed;
		private float m_acceleration;
		private float m_arriveDist;
		private float m_stoppingDist;
	
		private AiWaypoint m_waypoint;
		private float m_waitTimer = 0.0f;
		//////////////////////////////////////////////////////////////////////////////////////
		public GoalMoveOnPath(GameObject startWaypoint, float speed, float acceleration, float arriveDist = 0.1f, float stoppingDist = 0.0f){

			// GetComponent returns null when the object has no AiWaypoint, and SetWaypoint would
			// then throw during OnEnter.
			m_startWaypoint = startWaypoint.GetComponent<AiWaypoint>();
			m_speed = speed;
			m_acceleration = acceleration;
			m_stoppingDist = stoppingDist;
			m_arriveDist = arriveDist;
			m_type = eGoalType.MOVE_ON_PATH;
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		public override void OnEnter(Brain brain){
			base.OnEnter(brain);
			
	 		// base.OnEnter must run first, because SetWaypoint activates a sub-goal using m_brain.
	 		SetWaypoint(m_startWaypoint);
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		public override void Update(){
			base.Update();
					
			// While a wait runs, the arrival check is skipped. With WaitTimer 2 the countdown
			// takes about two seconds of frames before the next waypoint is chosen.
			if (m_waitTimer > 0.0f){
				m_waitTimer -= Time.deltaTime;
				if (m_waitTimer <= 0){
					AiWaypoint nextWaypoint = m_waypoint.GetRandomNext();
					if (nextWaypoint == null){
						MarkToRemove();
					}
					else
		 				SetWaypoint(nextWaypoint);
				}
			}
			else{
				
				Vector3 diff = m_waypoint.transform.position - m_gameObject.transform.position;
				diff.y = 0;
				float dist = diff.magnitude;
				// Arrival uses this goal's m_arriveDist, because the steering sub-goal is built
				// with an arrive distance of 0 and never removes itself.
				if (dist < m_arriveDist){
					m_waitTimer = m_waypoint.WaitTimer;
					
					if (m_waypoint.Jump){
						// SendMessage calls any method named Jump on the GameObject's components,
						// and by default it logs an error when none exists.
						m_gameObject.SendMessage("Jump"); 
					}
					
					if (m_waitTimer <= 0){
						AiWaypoint nextWaypoint = m_waypoint.GetRandomNext();
						if (nextWaypoint == null){
							MarkToRemove();
						}
						else{
			 				SetWaypoint(nextWaypoint);
						}
					}
					else{
						// Clearing the sub-goal stops steering during the wait without braking the
						// body; SetWaypoint adds steering again when the timer ends.
						ClearSubGoals();
					}
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////
		public override void OnExit(){
			base.OnExit();
		}

		//////////////////////////////////////////////////////////////////////////////////////
		void SetWaypoint(AiWaypoint waypoint){
			m_waypoint = waypoint;
			// An arrive distance of 0 keeps this sub-goal steering until it is replaced or
			// cleared.
			SetSubGoalAndActivate(new GoalMoveToPosition(m_waypoint.transform.position, m_speed, m_acceleration, 0.0f, m_stoppingDist ));
		}	

	}
}
