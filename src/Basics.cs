using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // A RELATIVE movement (left and up by 2), looping back and forth:
        cubeA.DOMove(Vector3.left * 2 + Vector3.up * 2, 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // The same RELATIVE movement using a DOTween.To tween
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
