/*
 * A message whose event id is fixed by the constructor used. Each constructor fills only its own
 * fields and leaves the rest at their defaults.
 */
using UnityEngine;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class QAreaGameMsg : QMsg
    {
        public Vector3 DragVector { get; set; }
		
        public QAreaGameMsg(Vector3 v) : base((int) EventId.ENotifyAreaGameCtrlStep)
		{
			DragVector = v;
        }
        public RectTransform DragScopeRect;
        public QAreaGameMsg(Vector3 v,RectTransform rect) : base((int)EventId.EChangeTouchFingerScope)
        {
            DragVector = v;
            DragScopeRect = rect;
        }
        public QAreaGameMsg(bool isEnd) : base((int)EventId.EOnAreaDragEnd)
        {
       
        }


        public Transform ColliderTrans;
        public AGStarBase ColliderStar;
        public float StarScroe;
        /// <summary>
        /// Reports a star collision under the AGCDetailStarCollider event, carrying the hit
        /// transform, the star object and the score that goes with it.
        /// </summary>
        public QAreaGameMsg(Transform colliderTrans,AGStarBase colliderObj,float score) : base((int)EventId.AGCDetailStarCollider)
        {
            ColliderTrans = colliderTrans;
            ColliderStar = colliderObj;
            StarScroe = score;
        }
    }
}
