/*
 * A robot hole: heads for the nearest building it can swallow (BasePlayer.ChaseBuildings), or
 * wanders when there is none. High robots move at full speed, middle and lower ones slower, and
 * all of them slower while CommonData.AiFlag starts with 1 (the player did badly last round).
 */
namespace BlackHole
{
    using UnityEngine;

    public class Robot : BasePlayer
    {
        public RobotType RType;
        public int Number;
        /// <summary>
        /// _target is a building taken from ChaseBuildings. _wanderPoint is used only while there
        /// is none, and it starts at the origin.
        /// </summary>
        private Transform _target;
        private Vector3 _wanderPoint;

        protected override void Update()
        {
            Chase();
            base.Update();
        }

        protected override void UpLevel()
        {
            base.UpLevel();
            // Growing a level drops the target, so the next Chase picks afresh from
            // ChaseBuildings.
            _target = null;
        }

        private void Chase()
        {
            if (!IsGameStart || IsDead || CommonData.GameOver)
            {
                return;
            }
            // It picks again when the target is destroyed, hidden, or no longer listed in
            // ChaseBuildings.
            if (_target == null || !_target.gameObject.activeInHierarchy || !ChaseBuildings.Contains(_target))
            {
                _target = Nearest();
            }
            Vector3 goal = _target != null ? _target.position : _wanderPoint;
            // The goal is flattened to the hole's own height, so the hole moves only in the ground
            // plane.
            goal.y = transform.position.y;
            Vector3 way = goal - transform.position;
            // On reaching a wander point (within 1 unit), it picks a new one up to 30 units away
            // on each axis and stands still for this frame.
            if (_target == null && way.magnitude < 1f)
            {
                _wanderPoint = transform.position + new Vector3(Random.Range(-30f, 30f), 0, Random.Range(-30f, 30f));
                return;
            }
            // The step is capped at the remaining distance, so the hole never overshoots. For
            // example, MoveSpeed 10, a Middle robot, an AiFlag starting with 1 and deltaTime 0.02
            // give 10 * 0.85 * 0.7 * 0.02 = 0.119 units.
            float step = Mathf.Min(MoveSpeed * SpeedFactor() * Time.deltaTime, way.magnitude);
            transform.position += way.normalized * step;
        }

        private Transform Nearest()
        {
            Transform nearest = null;
            float best = float.MaxValue;
            foreach (Transform building in ChaseBuildings)
            {
                if (building == null || !building.gameObject.activeInHierarchy)
                {
                    continue;
                }
                float distance = Vector3.Distance(building.position, transform.position);
                if (distance < best)
                {
                    best = distance;
                    nearest = building;
                }
            }
            return nearest;
        }

        private float SpeedFactor()
        {
            float factor = RType == RobotType.High ? 1f : RType == RobotType.Middle ? 0.85f : 0.7f;
            if (CommonData.AiFlag.StartsWith("1"))
            {
                factor *= 0.7f;
            }
            return factor;
        }
    }
}
