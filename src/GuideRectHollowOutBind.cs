/*
 * Holds an inspector-assigned RectTransform reference for other components to read; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class GuideRectHollowOutBind : MonoBehaviour {
    public  RectTransform RectHollowOutRect;
}
