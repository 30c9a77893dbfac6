/*
 * Plain holder for one joystick reading's direction and power values.
 */
namespace BlackHole
{
    public class JoystickData
    {
        public float radians;
        public float angle;
        public float angle360;
        public float power;
    }
}
