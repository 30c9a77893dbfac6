/*
 * A car on the map: drives round its waypoints at speed, facing the way it goes, until it falls
 * into a hole.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using UnityEngine;

    public class CarActor : MonoBehaviour
    {
        public float speed = 5f;
        public List<Vector3> wayList = new List<Vector3>();
        private int _wayIndex;
        private Rigidbody _body;

        private void Start()
        {
            _body = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            if (wayList.Count == 0 || !_body.isKinematic)
            {
                return;
            }
            Vector3 goal = wayList[_wayIndex];
            goal.y = transform.position.y;
            Vector3 way = goal - transform.position;
            if (way.magnitude < 0.1f)
            {
                _wayIndex = (_wayIndex + 1) % wayList.Count;
                return;
            }
            transform.rotation = Quaternion.LookRotation(way.normalized);
            _body.MovePosition(transform.position + way.normalized * Mathf.Min(speed * Time.deltaTime, way.magnitude));
        }
    }
}
