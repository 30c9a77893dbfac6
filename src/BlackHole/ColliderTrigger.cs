/*
 * The swallowing trigger under a hole. A building that touches it and fits (its smaller side no
 * wider than the hole) is marked with the hole's layer and let fall, its path (a ship's or a
 * dinosaur's) paused; BaseBuilding scores it once it has fallen out of sight.
 */
namespace BlackHole
{
    using System;
    using DG.Tweening;
    using UnityEngine;

    public class ColliderTrigger : MonoBehaviour
    {
        private BasePlayer _owner;
        private Action<BaseBuilding> _onEat;

        public void Set(BasePlayer owner, Action<BaseBuilding> onEat)
        {
            _owner = owner;
            _onEat = onEat;
        }

        private void OnTriggerEnter(Collider other)
        {
            Swallow(other);
        }

        private void OnTriggerStay(Collider other)
        {
            Swallow(other);
        }

        private void Swallow(Collider other)
        {
            if (_owner == null || _owner.IsDead || CommonData.GameOver)
            {
                return;
            }
            BaseBuilding building = other.GetComponent<BaseBuilding>();
            if (building == null || building.IsEated || building.EatedSize > _owner.HoleRadius)
            {
                return;
            }
            Rigidbody body = building.GetComponent<Rigidbody>();
            if (body == null || !body.isKinematic)
            {
                return;
            }
            building.Set(_onEat, _owner.gameObject.layer);
            body.isKinematic = false;
            DOTweenPath path = building.GetComponent<DOTweenPath>();
            if (path != null)
            {
                path.DOPause();
            }
        }
    }
}
