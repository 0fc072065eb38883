using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// State machine keyed by integer state ID. The first state added becomes current, and its Enter
/// runs on the first UpdateState.
/// </summary>
public class FSMSystem 
{
	
	private List<FSMState> states;
	
	private int currentStateID;
	public int CurrentStateID { get { return currentStateID; } }
	
	private FSMState currentState;
	public FSMState CurrentState { get { return currentState; } }
	
	private bool firstTime = true;
	
	public FSMSystem()
	{states = new List<FSMState>();}	
	
	public void AddState(FSMState newState)
	{
		if (newState == null)
		{
			Debug.LogError("FSM: Try to add a null state");
			return;
		}
		
		// The first state added becomes the current state
		if (states.Count == 0)
		{
			states.Add(newState);
			currentState = newState;
			currentStateID = newState.ID;
			return;
		}
		
		// If the state is already present, the FSMSystem will reject to add it
		foreach(FSMState state in states)
		{
			// Duplicate IDs are rejected with a warning, so each ID maps to one state.
			if (state.ID == newState.ID)
			{
				Debug.LogWarning ("FSM : Cannot add the state " + newState.ID + " because has already been added");
				return;
			}
		}
		
		states.Add(newState);
	}

	// Change the Current State, depending on the current id State's
	public void ChangeState(int newIdState)
	{
		// No-op when already in the requested state. For an unknown ID, currentStateID still
		// changes but currentState stays the same.
		if (currentState.ID == newIdState) return;
		
		currentStateID = newIdState;
		
		foreach(FSMState state in states)
		{	
			if (state.ID == currentStateID)
			{
				// Run initial step to escape of the currente state
				currentState.Exit();
				
				// Change state and Run initial step to enter into the current state
				currentState = state;
				currentState.Enter();
				break;
			}
		}
	}
	
	/// <summary>
	/// Unlike ChangeState, this runs Exit and Enter even when the ID equals the current one.
	/// </summary>
	public void ForceChangeState(int newIdState)
	{
		currentStateID = newIdState;
		
		foreach(FSMState state in states)
		{	
			if (state.ID == currentStateID)
			{
				// Change state and Run initial step to enter into the current state
				currentState.Exit();
				currentState = state;
				currentState.Enter();
				break;
			}
		}
	}
	
	public void UpdateState()
	{
		// Runs Enter for whichever state is current at the first update. Calling UpdateState
		// before any AddState throws, because currentState is null.
		if (firstTime)
		{
			firstTime = false;
			currentState.Enter();
		}
		
		currentState.UpdateState();
	}
}
