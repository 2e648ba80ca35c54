/*
 * Runs a frame-driven state machine for a component: subclasses fill definedStates with
 * StateDefine entries that tie a state value to entry, per-frame and end handlers. NextState only
 * records the new state. Update then works one step per frame: the previous state's end handler if
 * any, then the new entry handler with the passed parameter, then the update handler every frame
 * until EndState. Update does nothing while Time.timeScale is 0 or less unless ignoreTimeScale is
 * set.
 */
using System;
using UnityEngine;

public abstract class StateBehaviour<T> : MonoBehaviour where T : struct
{
	public bool ignoreTimeScale = false;
	
	public class StateDefine
	{
		public T state;
		public StateHandler handler;
		public UpdateHandler updateHandler;
		public EndHandler endHandler;

		public StateDefine(T state, StateHandler handler, UpdateHandler updateHandler = null, EndHandler endHandler = null)
		{
			this.state = state;
			this.handler = handler;
			this.updateHandler = updateHandler;
			this.endHandler = endHandler;
		}
		
		public delegate void StateHandler(object param);
		public delegate void UpdateHandler();
		public delegate void EndHandler();
	}

	bool mChangeState = false;
	StateDefine.EndHandler mEndFunc = null;
	StateDefine.EndHandler mLastEndFunc = null;
	object mParam = null;

	

	private bool mComplete = true;
	private T mState;
	private StateDefine mDefine;

	public T state
	{
		get { return mState; }
	}

	protected StateDefine[] definedStates;

	protected StateBehaviour()
	{
	}

	private void Update()
	{
		if (!ignoreTimeScale && Time.timeScale <= 0)
		{
			return;
		}

		if (!mComplete && mDefine != null)
		{
			if (mLastEndFunc != null)
			{
				mLastEndFunc();
				mLastEndFunc = null;
			}
			else
			{
				if (mChangeState)
				{
					mChangeState = false;

					if (mDefine.handler != null)
					{
						mDefine.handler(mParam);
					}
				}
				else
				{
					if (mDefine.updateHandler != null)
					{
						mDefine.updateHandler();
					}
				}
			}
		}
		else
		{
			if (mLastEndFunc != null)
			{
				mLastEndFunc();
				mLastEndFunc = null;
			}
		}
	}

	private StateDefine GetStateDefine(T state)
	{
		if (definedStates != null && definedStates.Length > 0)
		{
			// The first entry whose state equals the argument wins; null when none matches.
			return Array.Find(definedStates, define => state.Equals(define.state));
		}

		return null;
	}
	
	public void SetState(T state ,object param = null)
	{
		NextState(state, param);
	}

	protected void NextState(T state, object param = null)
	{
		mParam = param;
		mState = state;
		mDefine = GetStateDefine(state);
		mComplete = false;
		// A state whose entry has not run yet is skipped without its end handler, so the end
		// handler of the last entered state still runs.
		if (!mChangeState)
			mLastEndFunc = mEndFunc;
		mChangeState = true;
		// The state must be in definedStates; otherwise mDefine is null here and this throws after
		// the fields above have changed.
		mEndFunc = mDefine.endHandler;
	}

	/// <summary>
	/// Does not run the end handler: mEndFunc is kept, so it runs only after the next NextState
	/// moves it into mLastEndFunc.
	/// </summary>
	public void EndState()
	{
		mParam = null;
		mDefine = null;
		mComplete = true;
		mChangeState = false;
	}
}
