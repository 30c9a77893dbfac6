/*
 * Base for states run by Machine. Register stores the owner GameObject behind the gameObject and
 * transform accessors, and subclasses override the empty enter, update and exit hooks.
 */
using UnityEngine;

public class BaseState
{
    private GameObject _gameObject;

    protected GameObject gameObject
    {
        get { return this._gameObject; }
    }

    protected Transform transform
    {
        get { return this._gameObject.transform; }
    }

    public virtual void Register(GameObject go)
    {
        this._gameObject = go;
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnExit()
    {
    }
}
