/*
 * Makes a scene object swallowable and credits the right hole when it goes. On Awake it reads its
 * size from its BoxCollider and its score from ScoreConfig, and each OnEnable registers it with
 * BuildingPool. FixedUpdate deactivates it once it has sunk below its own height plus 5. That
 * deactivation runs OnDisable, which scores it for the player whose layer Set recorded and
 * restarts any ShipTrigger or DinosaurTrigger on it. In game mode 2, OnDisable also schedules a
 * respawn at the saved local pose. IsDestroy and CommonData.GameOver cut this path short.
 */
using BlackHole;
using DG.Tweening;
using System;
using UnityEngine;

namespace BlackHole
{
    /// <summary>
    /// 可被吞噬的物体
    /// 
    /// key：索引
    /// Score：被吞噬获得积分
    /// Mass：吞噬需要的体积
    /// </summary>
    public class BaseBuilding : MonoBehaviour
    {
        public string Key;
        public int Score;
        public float Mass;
        public Vector3 StartPosition;
        public Vector3 StartEulerAngles;

        public bool IsEated;
        public Action<BaseBuilding> EatedAction;

        public float EatedSize;
        public float High;
        public int Layer = LayerMgr.Building;
        public int CurLayer;
		public bool IsDestroy;

        private void Awake()
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            // Collider height in local units, used by the sink threshold in FixedUpdate.
            High = boxCollider.size.y;
            // The smaller horizontal side of the collider, e.g. sizes x 3 and z 5 give 3;
            // BuildingPool.GetEateBuildings compares this against a hole radius.
            EatedSize = boxCollider.size.x < boxCollider.size.z ? boxCollider.size.x : boxCollider.size.z;
            SetLayer(Layer);

            // The first four characters of the name form the config key, so a name shorter than
            // four characters makes Substring throw.
            Key = gameObject.name.Substring(0, 4);
            // Column 3 of the ScoreConfig row is the score; a non-numeric entry makes int.Parse
            // throw.
            Score = int.Parse(ConfigMgr.ScoreConfig[Key][3]);
            Mass = EatedSize;
            // Pose saved so the mode-2 respawn can put the object back where it started.
            StartPosition = transform.localPosition;
            StartEulerAngles = transform.localEulerAngles;
        }

        private void FixedUpdate()
        {
            // For example, with High 4 the object is switched off once its world y drops below -9,
            // and that SetActive(false) is what triggers the scoring in OnDisable.
            if (transform.position.y < -1 * High - 5)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            // Runs again after every respawn; AddBuilding ignores a transform already listed.
            BuildingPool.AddBuilding(transform);
        }

        private void OnDisable()
        {
            // Objects also get disabled at game end and during destruction, and this return keeps
            // those from counting as swallowed.
            if (CommonData.GameOver || IsDestroy)
            {
                return;
            }

            IsEated = true;

            // If no player is found for the layer given to Set, no score is awarded, but the
            // trigger restarts below still run.
            BasePlayer player = PlayerPool.GetPlayer(CurLayer);
            if (player != null)
            {
                player.AddScore(this);
            }

            ShipTrigger shipTrigger = gameObject.GetComponent<ShipTrigger>();
            if (shipTrigger != null)
            {
                shipTrigger.ReStart();
            }
            DinosaurTrigger dinosaurTrigger = gameObject.GetComponent<DinosaurTrigger>();
            if (dinosaurTrigger != null)
            {
                dinosaurTrigger.ReStart();
            }

            if (CommonData.GameMode == 2)
            {
                // Cars and persons are not respawned here.
                if (gameObject.GetComponent<CarActor>() != null || gameObject.GetComponent<PersonActor>() != null || CommonData.GameOver)
                {
                    return;
                }
                // The 30-second tween toward unit scale serves as the respawn timer; its
                // completion callback restores the object.
                transform.DOScale(Vector3.one, 30f).OnComplete(() =>
                {
                    // Unity's overloaded equality makes this true once the object has been
                    // destroyed during the wait.
                    if (gameObject == null)
                    {
                        return;
                    }
                    gameObject.SetActive(true);
                    IsEated = false;
                    // Kinematic again so the restored object stays put until a hole pulls it in.
                    gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    transform.localPosition = StartPosition;
                    transform.localEulerAngles = StartEulerAngles;
                });
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (transform.position.y < 1)
            {
                return;
            }


        }

        public void Set(Action<BaseBuilding> callback, int playerLayer)
        {
            EatedAction = callback;
            CurLayer = playerLayer;
        }

        public void SetLayer(int layer)
        {
            // GetComponentsInChildren includes this transform, so the root and every descendant
            // get the layer.
            Transform[] allObjs = transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < allObjs.Length; i++)
            {
                allObjs[i].gameObject.layer = layer;
            }
        }

		private void OnDestroy()
		{
			// OnDisable checks this flag before awarding anything.
			IsDestroy = true;
        }
	}
}
