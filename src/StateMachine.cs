/*
 * Generic state machine that holds an owner, a current state and a previous state. ChangeState
 * saves the current state as previous, calls its Exit, then calls Enter on the new state. Update
 * forwards to Excute.
 */
using UnityEngine;

public class StateMachine<T> 
{
    private T character;
    private State<T> currentState;
    private State<T> previousState;

    public StateMachine(T character)
    {
        this.character = character;

        this.currentState = null;
        this.previousState = null;
    }
    ~StateMachine()
    {
    }
      
    /// <summary>
    /// Enters the given state without calling Exit on the old one and without saving it as
    /// previous.
    /// </summary>
    public void SetCurrentState(State<T> state)
    {
        this.currentState = state;
        this.currentState.Enter(character);
    }
    
    //GetState
    public State<T> GetCurrentState()
    {
        return this.currentState;
    }

    //SetPreviousState
    public void SetPreviousState(State<T> state)
    {
        this.previousState = state;
    }

    public State<T> GetPrevState()
    {
        if (this.previousState != null)
        {
            return this.previousState;
        }

        return null;
    }

    public void ChangeState(State<T> newState)
    {
        // The first change only enters the new state; there is no Exit to call, and the previous
        // state stays unchanged.
        if (this.currentState == null)
        {
            this.currentState = newState;
            this.currentState.Enter(character);
            return;
        }

        //save
        this.previousState = this.currentState;

        this.currentState.Exit(character);

        this.currentState = newState;
        //enter
        this.currentState.Enter(character);
    }

    //Update
    public void Update()
    {
        // Does nothing until a state has been set.
        if (this.currentState != null)
        {
            this.currentState.Excute(character);
        }
    }
}
