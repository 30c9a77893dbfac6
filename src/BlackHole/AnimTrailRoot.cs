/*
 * Holds the trails of holes whose skin has one: a TrailRenderer in the skin's colour that follows
 * its hole.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using SoulEngine;
    using UnityEngine;

    public class AnimTrailRoot : UnitySingleton<AnimTrailRoot>
    {
        private readonly Dictionary<BasePlayer, TrailRenderer> _trails = new Dictionary<BasePlayer, TrailRenderer>();

        /// <summary>
        /// The trail is a child of this root, not of the player; LateUpdate moves it to the player
        /// each frame. A second call for the same player replaces the dictionary entry.
        /// </summary>
        public void CreatePlayerTrail(BasePlayer player, Color color, float time)
        {
            GameObject go = new GameObject("Trail:" + player.name);
            go.transform.SetParent(transform, false);
            TrailRenderer trail = go.AddComponent<TrailRenderer>();
            trail.time = time;
            trail.startColor = color;
            // The end colour has zero alpha, so the trail fades out behind the hole.
            trail.endColor = new Color(color.r, color.g, color.b, 0);
            _trails[player] = trail;
        }

        public void RemovePlayerTrail()
        {
            foreach (TrailRenderer trail in _trails.Values)
            {
                Destroy(trail.gameObject);
            }
            _trails.Clear();
        }

        private void LateUpdate()
        {
            foreach (KeyValuePair<BasePlayer, TrailRenderer> pair in _trails)
            {
                if (pair.Key != null)
                {
                    pair.Value.transform.position = pair.Key.transform.position;
                    // A dead or inactive hole hides its trail. A destroyed player (Unity's null)
                    // is skipped, and its trail keeps its last state.
                    pair.Value.gameObject.SetActive(pair.Key.gameObject.activeInHierarchy && !pair.Key.IsDead);
                }
            }
        }
    }
}
