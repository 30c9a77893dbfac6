/*
 * Moves an object along its DOTweenPath. StartAI plays the path, StopAI pauses it, and Update
 * keeps the object upright while it moves. ReStart, called from BaseBuilding.OnDisable, marks it
 * dead, and two seconds later DelayStart reactivates it, clears IsEated, makes its rigidbody
 * kinematic and replays the path from the start.
 */
using UnityEngine;
using DG.Tweening;
using BlackHole;

public class ShipTrigger : MonoBehaviour
{
    private DOTweenPath path;
    private Vector3 orgPos;
    public bool isMoving;
    public bool isDead;

    private void Awake()
    {
        path = GetComponent<DOTweenPath>();
        orgPos = transform.localPosition;
        isMoving = false;
        isDead = false;
    }

    void Update()
    {
        if (isMoving && !isDead)
        {
            // Clears any tilt around x or z and keeps only the heading.
            if (transform.localEulerAngles.x != 0f || transform.localEulerAngles.z != 0f)
            {
                transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);
            }
        }
    }

    public void StartAI()
    {
        isMoving = true;
        transform.localRotation = Quaternion.Euler(new Vector3(0f, transform.localEulerAngles.y, 0f));
        path.DOPlay();
    }

    public void StopAI()
    {
        isMoving = false;
        path.DOPause();
    }

    public void ReStart()
    {
        isDead = true;
        // Invoke calls DelayStart by name after 2 seconds.
        Invoke("DelayStart", 2f);
    }

    private void DelayStart()
    {
        isDead = false;
        isMoving = true;
        transform.localRotation = Quaternion.Euler(new Vector3(0f, transform.localEulerAngles.y, 0f));
        gameObject.SetActive(true);
        GetComponent<BaseBuilding>().IsEated = false;
        GetComponent<Rigidbody>().isKinematic = true;
        path.DORestart();
    }
}
