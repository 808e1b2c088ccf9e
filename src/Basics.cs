/*
 * Animates two cubes back and forth by the relative offset (-2, 2, 0) over one second, looping
 * forever. cubeA uses DOTween's DOMove shortcut and cubeB uses the generic getter/setter tween.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{

    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly); //Initializes DOTween

        //Loops Vector3 Relative
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo); //Animating moving using loops

        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
