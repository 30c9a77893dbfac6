/*
 * Base of a person's states: gives them the person's actor and rigidbody when registered.
 */
using BlackHole;
using UnityEngine;

public class PersonBaseState : BaseState
{
    protected PersonActor personActor;
    protected Rigidbody rigidbody;

    public override void Register(GameObject go)
    {
        base.Register(go);
        personActor = go.GetComponent<PersonActor>();
        rigidbody = go.GetComponent<Rigidbody>();
    }
}
