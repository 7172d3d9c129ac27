/*
 * Runs a list of Goal objects for its GameObject. Each Update walks the list once: goals marked
 * for removal get OnExit and are dropped, enabled goals not yet active get OnEnter and become
 * active, and enabled active goals are updated. A goal added with AddGoal therefore starts on the
 * next frame, while the AndActivate variants enter it at once. The Set variants exit and clear
 * every current goal first, and OnEvent forwards only to enabled, active goals.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GalraTix{
  [AddComponentMenu("GalraTix/Ai/Brain")]
  public class Brain : MonoBehaviour {
		
		List<Goal> m_goals= new List<Goal>();
		
		void Awake(){
		}
		
		void Start(){
			
		}
		
			
		void Update(){
			for (int i = 0; i < m_goals.Count; i++){
				if (m_goals[i].m_remove){
					m_goals[i].OnExit();
					// Stepping i back keeps the loop on the element that shifted into this slot,
					// so none is skipped.
					m_goals.RemoveAt(i); --i;	
				}
				else{
					if(m_goals[i].m_enabled){
						if (!m_goals[i].m_active){
							// A goal entered here gets its first Update on the following frame.
							m_goals[i].OnEnter(this);
							m_goals[i].Active(true);
						}
						else{
							m_goals[i].Update();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// ClearGoals calls OnExit on each goal, which also tears down its sub-goals, before the
		/// list is emptied.
		/// </summary>
		public void OnDestroy(){
			ClearGoals();
		}
		
		public void SetGoal(Goal goal){
			ClearGoals();
			AddGoal(goal);
		}		
		
		public void SetGoalAndActivate(Goal goal){
			ClearGoals();
			AddGoalAndActivate(goal);
		}		
		
		public void AddGoal(Goal goal){
			m_goals.Add(goal);
		}
		
		public void AddGoalAndActivate(Goal goal){
			m_goals.Add(goal);
			goal.OnEnter(this);
			goal.Active(true);
		}
		
		public void RemoveGoal(Goal goal){
			goal.OnExit();
			m_goals.Remove(goal);
		}
		
		/// <summary>
		/// Only the first goal of this type, as found by GetGoalByType, is exited and removed.
		/// </summary>
		public void RemoveGoal(eGoalType goalType){
			Goal goal = GetGoalByType(goalType);
			if (goal != null){
				goal.OnExit();
				m_goals.Remove(goal);
			}
		}
		
		public void ClearGoals(){
			for (int i = 0; i < m_goals.Count; i++){
				m_goals[i].OnExit();
			}
			m_goals.Clear();
		}
		
		public bool HasGoal(Goal goal){
			return m_goals.Contains(goal);
		}
		
		public bool HasAttackGoal(){
			return HasGoal(eGoalType.ATTACK) || HasGoal(eGoalType.FAST_ATTACK) || HasGoal(eGoalType.MELEE_ATTACK) || HasGoal(eGoalType.RANGE_ATTACK);
		}
		
		/// <summary>
		/// Removes at most one goal of each of the four attack types.
		/// </summary>
		public void RemoveAttackGoal(){
			RemoveGoal(eGoalType.ATTACK);
			RemoveGoal(eGoalType.FAST_ATTACK);
			RemoveGoal(eGoalType.MELEE_ATTACK);
			RemoveGoal(eGoalType.RANGE_ATTACK);
		}
		
		public void EnableGoals(bool enable){
			for (int i = 0; i < m_goals.Count; i++){
				m_goals[i].Enable(enable);
			}
		}
		
		/// <summary>
		/// Returns true for an empty list, and false as soon as any goal is disabled.
		/// </summary>
		public bool CheckEnabledGoals(){
			bool enabled = true;
			for (int i = 0; i < m_goals.Count; i++){
				if (!m_goals[i].m_enabled){
					enabled = false;
					break;
				}
			}
			return enabled;
		}
		
		public bool HasGoal(eGoalType goalType){
			bool has = false;
			for (int i = 0; i < m_goals.Count; i++){
				if (m_goals[i].m_type == goalType){
					has = true;
					break;
				}
			}
			return has;
		}
		
		/// <summary>
		/// Tests only that a goal of the type is in the list, the same as HasGoal(eGoalType), not
		/// its m_active flag.
		/// </summary>
		public bool IsGoalActive(eGoalType goalType){
			for (int i = 0; i < m_goals.Count; i++){
				if (m_goals[i].m_type == goalType){
					return true;
				}
			}
			return false;
		}
		
		public Goal GetGoalByType(eGoalType goalType){
			for (int i = 0; i < m_goals.Count; i++){
				if (m_goals[i].m_type == goalType){
					return m_goals[i];
				}
			}
			return null;
		}
	
		public bool HasGoals () {
			return m_goals.Count > 0;
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		
		protected void SendEventToGoals(AIGenericEvent ev){
			for (int i = 0; i < m_goals.Count; i++){
				if (m_goals[i].m_enabled && m_goals[i].m_active){
					m_goals[i].OnEvent(ev);
				}
			}			
		}		
		//////////////////////////////////////////////////////////////////////////////////////
		public virtual void OnEvent(AIGenericEvent ev){
			SendEventToGoals(ev);
		}
	}
}
