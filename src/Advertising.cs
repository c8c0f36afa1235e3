/*
 * Unity component whose Start method has an empty body.
 */
using UnityEngine;
using QFramework;
using DorraRo.Extension;
using DG.Tweening;

public class Advertising : MonoBehaviour
{
    void Start()
    {

    }
}
