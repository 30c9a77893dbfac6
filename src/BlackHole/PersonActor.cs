/*
 * A person on the map: walks its waypoints, and runs while a hole is near, through a state machine
 * with the Walk and Run states. It stops once it is falling into a hole.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PersonActor : MonoBehaviour
    {
        /// <summary>
        /// A hole closer than its own radius plus this runs the person.
        /// </summary>
        private const float FearDistance = 8f;

        public float speed = 1f;
        public List<Vector3> wayList = new List<Vector3>();
        public string CurrentAnim;
        private Machine _machine;
        private Rigidbody _body;

        private void Start()
        {
            _body = GetComponent<Rigidbody>();
            _machine = new Machine(gameObject);
            _machine.Register("Walk", new PersonWalkState());
            _machine.Register("Run", new PersonRunState());
            _machine.ChangeState("Walk");
        }

        private void Update()
        {
            if (wayList.Count == 0 || !_body.isKinematic)
            {
                return;
            }
            string state = IsHoleNear() ? "Run" : "Walk";
            if (state != CurrentAnim)
            {
                _machine.ChangeState(state);
            }
            _machine.OnUpdate();
        }

        private bool IsHoleNear()
        {
            foreach (BasePlayer player in PlayerPool.GetPlayers())
            {
                if (player != null && !player.IsDead && Vector3.Distance(player.transform.position, transform.position) < player.HoleRadius + FearDistance)
                {
                    return true;
                }
            }
            return false;
        }

        public void CrossFade(string anim, float fade)
        {
            CurrentAnim = anim;
        }
    }
}
