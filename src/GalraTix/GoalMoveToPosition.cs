/*
 * Steers the Rigidbody on the brain's GameObject toward a fixed point in the horizontal plane.
 * Each update adds acceleration along the flat direction and caps horizontal speed, lowering the
 * cap linearly inside m_stoppingDist. The goal marks itself for removal once the horizontal
 * distance falls below m_arriveDist.
 */
using UnityEngine;

namespace GalraTix{
  public class GoalMoveToPosition : Goal {

		private Vector3 m_position;
		private float m_speed;
		private float m_acceleration;
		private float m_arriveDist;
		private float m_stoppingDist;
		private bool m_canFly = false;
		float m_inAirAcceleration = 1.0f;
		//////////////////////////////////////////////////////////////////////////////////////
		public GoalMoveToPosition(Vector3 position, float speed, float acceleration, float arriveDist = 0.1f, float stoppingDist = 0.0f, bool canFly = false, float inAirAcceleration = 1.0f){

			m_position = position;
			m_speed = speed;
			m_acceleration = acceleration;
			m_stoppingDist = stoppingDist;
			m_arriveDist = arriveDist;
			m_canFly = canFly;
			m_inAirAcceleration = inAirAcceleration;
			m_type = eGoalType.MOVE_TO_POSITION;
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		public override void OnEnter(Brain brain){
			base.OnEnter(brain);
	 	}
		
		//////////////////////////////////////////////////////////////////////////////////////
		public override void Update(){
			base.Update();
			
			Vector3 diff = m_position - m_gameObject.transform.position;
			// Height is ignored, so a target above or below counts as reached from directly over
			// or under it.
			diff.y = 0;
			float dist = diff.magnitude;
			if (dist < m_arriveDist){
				MarkToRemove();
				return;
			}

			bool onGround = true;
			if (m_canFly || onGround){
				float targetSpeed = m_speed;
				float acceleration = onGround ? m_acceleration : m_inAirAcceleration;
			
				
				
				// A stopping distance of 0 never passes this test, so no division by zero occurs.
				// Example: stopping distance 4 and distance 1 give factor 0.25, capping speed 8 at
				// 2.
				if (dist < m_stoppingDist){
					float distFactor = dist/m_stoppingDist;
					targetSpeed *= distFactor;
				}
			
				Vector3 normalized = diff.normalized;
				// Scaling by deltaTime makes acceleration a rate in units per second squared.
				m_gameObject.GetComponent<Rigidbody>().velocity += normalized*acceleration*Time.deltaTime;
				
				// Clamps the horizontal velocity only, so jumps and falls keep their vertical speed.
				Vector3 horizontal = m_gameObject.GetComponent<Rigidbody>().velocity;
				horizontal.y = 0;
				// Squared values are compared to avoid a square root.
				if (horizontal.sqrMagnitude > targetSpeed*targetSpeed)
					m_gameObject.GetComponent<Rigidbody>().velocity = horizontal.normalized*targetSpeed + Vector3.up*m_gameObject.GetComponent<Rigidbody>().velocity.y;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////
		public override void OnExit(){
			base.OnExit();
		}
	}
}
