/*
 * The player's hole. A pointer drag steers it: the drag from where the pointer went down gives a
 * JoystickData, and the hole moves that way at MoveSpeed scaled by the drag's power. It tells the
 * play screen when it grows a level (HoleUp) and when it is swallowed (IsDead, with the killer).
 */
namespace BlackHole
{
    using SoulEngine;
    using UnityEngine;

    public class Player : BasePlayer
    {
        /// <summary>
        /// Drag length in screen pixels that gives full power.
        /// </summary>
        private const float FullPowerDrag = 100f;

        public JoystickData Joystick = new JoystickData();
        private FollowCamera _camera;
        private Vector3 _pressPosition;

        public void SetCamera(FollowCamera followCamera)
        {
            _camera = followCamera;
            _camera.Target = transform;
        }

        protected override void Update()
        {
            Steer();
            base.Update();
        }

        private void Steer()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _pressPosition = Input.mousePosition;
            }
            if (!Input.GetMouseButton(0) || !IsGameStart || IsDead || CommonData.GameOver)
            {
                return;
            }
            Vector3 drag = Input.mousePosition - _pressPosition;
            if (drag.magnitude < 1f)
            {
                return;
            }
            Joystick.radians = Mathf.Atan2(drag.y, drag.x);
            Joystick.angle = Joystick.radians * Mathf.Rad2Deg;
            Joystick.angle360 = (Joystick.angle + 360f) % 360f;
            Joystick.power = Mathf.Clamp01(drag.magnitude / FullPowerDrag);
            Vector3 direction = new Vector3(Mathf.Cos(Joystick.radians), 0, Mathf.Sin(Joystick.radians));
            transform.position += direction * (MoveSpeed * Joystick.power * Time.deltaTime);
        }

        protected override void UpLevel()
        {
            base.UpLevel();
            EventControl.Dispatch(this, "HoleUp", HoleLevel);
        }

        public override void IsKilled(BasePlayer player)
        {
            base.IsKilled(player);
            EventControl.Dispatch(this, "IsDead", player);
        }
    }
}
