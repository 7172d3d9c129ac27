/*
 * Base class for AI goals run by Brain. A goal can own sub-goals and runs them with the same cycle
 * Brain uses: marked ones get OnExit and are dropped, enabled inactive ones are entered, and
 * active ones are updated. OnEnter stores the brain and its GameObject, which subclasses use
 * during Update. OnExit exits and clears every sub-goal, so exiting a goal tears down its whole
 * subtree. Events reach only enabled, active sub-goals.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalraTix{
  public class Goal {

		public bool m_active = false;
		/// <summary>
		/// Set by MarkToRemove; the owner calls OnExit and drops the goal on its next pass, so a
		/// goal can end itself from inside its own Update.
		/// </summary>
		public bool m_remove = false;
		public eGoalType m_type;
		protected Brain m_brain;
		protected GameObject m_gameObject;
		/// <summary>
		/// A disabled goal stays in its owner's list but is skipped by updates and events.
		/// </summary>
		public bool m_enabled = true;
		protected List<Goal> m_subGoals = new List<Goal>();
		//////////////////////////////////////////////////////////////////////////////////////	
		public virtual void OnEnter(Brain brain){
			m_brain = brain;
			m_gameObject = brain.gameObject;
		}

		//////////////////////////////////////////////////////////////////////////////////////	
		public virtual void Update(){

			for (int i = 0; i < m_subGoals.Count; i++){
				if (m_subGoals[i].m_remove){
					m_subGoals[i].OnExit();
					m_subGoals.RemoveAt(i); --i;	
				}
				else{
					if (m_subGoals[i].m_enabled){
						if (!m_subGoals[i].m_active){
							// Sub-goals receive the owning Brain, not this goal, so they act on
							// the same GameObject.
							m_subGoals[i].OnEnter(m_brain);
							m_subGoals[i].Active(true);
						}
						else{
							m_subGoals[i].Update();
						}
					}
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////	
		public virtual void OnExit(){
			ClearSubGoals();
		}

		//////////////////////////////////////////////////////////////////////////////////////	
		public void Active(bool active){
			if (m_active != active){
				m_active = active;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////	
		public void Enable(bool enable){
			if (m_enabled != enable){
				m_enabled = enable;
				if (m_enabled)
					OnEnable();
				else
					OnDisable();
			}
		}
		
		//////////////////////////////////////////////////////////////////////////////////////	
		public void MarkToRemove(){
			m_remove = true;
		}	
		
		//////////////////////////////////////////////////////////////////////////////////////	
		public void AddSubGoal(Goal goal){
			m_subGoals.Add(goal);
		}

		//////////////////////////////////////////////////////////////////////////////////////	
		public void AddSubGoalAndActivate(Goal goal){
			m_subGoals.Add(goal);
			goal.OnEnter(m_brain);
			goal.Active(true);
		}

		//////////////////////////////////////////////////////////////////////////////////////	
		public void SetSubGoal(Goal goal){
			ClearSubGoals();
			AddSubGoal(goal);
		}		

		//////////////////////////////////////////////////////////////////////////////////////	
		public void SetSubGoalAndActivate(Goal goal){
			ClearSubGoals();
			AddSubGoalAndActivate(goal);
		}		

		//////////////////////////////////////////////////////////////////////////////////////	
		public void RemoveSubGoal(Goal goal){
			goal.OnExit();
			m_subGoals.Remove(goal);
		}
		//////////////////////////////////////////////////////////////////////////////////////	
		public void ClearSubGoals(){
			// Each sub-goal's OnExit clears its own sub-goals in turn, so the whole subtree is
			// exited before the list is emptied.
			for (int i = 0; i < m_subGoals.Count; i++){
				m_subGoals[i].OnExit();
			}
			m_subGoals.Clear();
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		public bool HasSubGoal(Goal goal){
			return m_subGoals.Contains(goal);
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		protected virtual void OnEnable(){
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		protected virtual void OnDisable(){
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		public virtual void OnEvent(AIGenericEvent ev){
			for (int i = 0; i < m_subGoals.Count; i++){
				if (m_subGoals[i].m_enabled && m_subGoals[i].m_active){
					m_subGoals[i].OnEvent(ev);
				}
			}			
		}		
	}
}
