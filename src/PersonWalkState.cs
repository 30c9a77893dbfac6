/*
 * Walking state for a person actor. It follows personActor.wayList like the running state but at
 * plain speed, with the Walk animation and a 0.1-unit arrival distance.
 */
using UnityEngine;

public class PersonWalkState : PersonBaseState
{
    private int wayIndex;

    public PersonWalkState()
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();
        personActor.CrossFade("Walk", 0.2f);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Vector3 movePos = GetMovePos();
        Vector3 tmp = movePos - transform.position;
        // Flattened so both the movement and LookRotation stay horizontal.
        tmp.y = 0;
        rigidbody.MovePosition(transform.position + tmp.normalized * Time.deltaTime * personActor.speed);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(tmp.normalized), Time.deltaTime * 20);
        if (Vector3.Distance(transform.position, movePos) < 0.1f)
        {
            MoveNext();
        }
    }

    private Vector3 GetMovePos()
    {
        // Any out-of-range index falls back to the first waypoint; an empty wayList still fails at
        // the indexer.
        if (wayIndex < 0)
        {
            wayIndex = 0;
        }
        if (wayIndex > personActor.wayList.Count - 1)
        {
            wayIndex = 0;
        }
        return personActor.wayList[wayIndex];
    }

    private void MoveNext()
    {
        wayIndex++;
        if (wayIndex < 0)
        {
            wayIndex = 0;
        }
        if (wayIndex > personActor.wayList.Count - 1)
        {
            wayIndex = 0;
        }
    }
}
