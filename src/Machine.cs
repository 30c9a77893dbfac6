/*
 * Keyed state machine. Register attaches each BaseState to this GameObject, ChangeState calls the
 * old state's OnExit before the new one's OnEnter, and OnUpdate forwards to the current state if
 * there is one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Machine
{
    private BaseState m_currentState;
    public GameObject gameObject { get; private set; }

    public Machine(GameObject go)
    {
        gameObject = go;
    }

    private Dictionary<string, BaseState> stateDict = new Dictionary<string, BaseState>();

    public void Register(string key, BaseState state)
    {
        // Dictionary.Add throws on a duplicate key.
        this.stateDict.Add(key, state);
        state.Register(gameObject);
    }

    public void OnUpdate()
    {
        if (this.m_currentState != null)
        {
            this.m_currentState.OnUpdate();
        }
    }

    public void ChangeState(string key)
    {
        if (this.m_currentState != null)
        {
            this.m_currentState.OnExit();
        }

        this.m_currentState = this.stateDict[key];
        this.m_currentState.OnEnter();
    }
}
