/*
 * A dinosaur walking its DOTweenPath; after it has been swallowed it comes back 2 s later at the
 * start of its path, swallowable again, as ShipTrigger does for ships.
 */
namespace BlackHole
{
    using DG.Tweening;
    using UnityEngine;

    public class DinosaurTrigger : MonoBehaviour
    {
        private DOTweenPath _path;

        private void Awake()
        {
            _path = GetComponent<DOTweenPath>();
        }

        public void ReStart()
        {
            Invoke("DelayStart", 2f);
        }

        private void DelayStart()
        {
            gameObject.SetActive(true);
            GetComponent<BaseBuilding>().IsEated = false;
            GetComponent<Rigidbody>().isKinematic = true;
            _path.DORestart();
        }
    }
}
