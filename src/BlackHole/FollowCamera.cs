/*
 * The scene camera: in play it follows its target from above and behind, and it turns grey while
 * the player's hole is swallowed.
 */
namespace BlackHole
{
    using UnityEngine;

    public class FollowCamera : MonoBehaviour
    {
        public Transform Target;
        public Vector3 Offset = new Vector3(0, 40, -30);
        public bool IsGrey;

        /// <summary>
        /// A round starts in colour.
        /// </summary>
        public void PlaySetting()
        {
            IsGrey = false;
        }

        public void ActiveGrey(bool state)
        {
            IsGrey = state;
        }

        private void LateUpdate()
        {
            if (Target == null)
            {
                return;
            }
            transform.position = Target.position + Offset * Target.localScale.x / 2f;
            transform.LookAt(Target.position);
        }
    }
}
