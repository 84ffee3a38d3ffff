/*
 * Reports the outcome of a rally through two callbacks. init clears both flags and subscribes the
 * subclass handlers to Human_Won_Rally and Human_Lost_Rally; reset removes them. Setting either
 * property calls Notify, which runs the won callback if rallyWon is true, or else the lost
 * callback if rallyLost is true. For example, setting RallyLost true while rallyWon is still true
 * fires the won callback again.
 */
using System;
using SquashGenerics;
using SquashEvents;

namespace SquashAICommon
{
	public abstract class RallyStatusIndicator
	{
		//----------------------- Notify Func 
		public delegate void notify();
		
		//----------------------- ID used for initialize the state
		protected Enum ID;
		
		//----------------------- Notify Funcs - one for win and one for lost
		notify OnWonFunc;
		notify OnLostFunc; 
		
		//----------------------- Boolean indicating which result it was
		bool rallyWon;
		bool rallyLost;
		
		public abstract Enum checkTransitions();
		protected abstract void OnRallyWon(Human_Won_Rally returnEvent);
		protected abstract void OnRallyLost(Human_Lost_Rally returnEvent);
		
		public RallyStatusIndicator(Enum ID, notify OnWonFunc, notify OnLostFunc)
		{
			this.ID = ID;
			this.OnWonFunc = OnWonFunc;
			this.OnLostFunc = OnLostFunc;
		}	
		
		public bool RallyWon{
			get {return rallyWon;}
			// Every set notifies, including false or unchanged values, so the current flags are
			// checked again each time.
			set{
				rallyWon = value; 
				Notify();}
		}
		
		public bool RallyLost{
			get {return rallyLost;}
			set{
				rallyLost = value; 
				Notify();}
		}
		
		public void init()
		{
			// The fields are written directly so that clearing them sends no notification.
			rallyWon = false;
			rallyLost = false;
			
			//----------------- Register for match end conditions ----------------
			EventRouter.Instance.AddListener<Human_Won_Rally>(OnRallyWon);
			EventRouter.Instance.AddListener<Human_Lost_Rally>(OnRallyLost);
		}
		
		public void Notify()
		{
			// Won takes precedence when both flags are true; null callbacks are skipped.
			if(rallyWon && OnWonFunc!=null)
			{
				OnWonFunc();
			}
			else if(rallyLost && OnLostFunc!=null)
			{
				OnLostFunc();
			}
		}	
		
		public void reset()
		{
			//---------------- UnRegister ------------
			EventRouter.Instance.RemoveListener<Human_Won_Rally>(OnRallyWon);
			EventRouter.Instance.RemoveListener<Human_Lost_Rally>(OnRallyLost);
			
		}
	}		
}
