/*
 * Shows a tutorial finger in one of two modes. The first is a sprite that slides over and over
 * from a start transform to an end transform. The second is an animated finger parked at one
 * point. FnSetMove picks the mode and stores the targets, and Update moves the sliding finger only
 * while both targets are set.
 */
using DG.Tweening;
using UnityEngine;
using DorraRo.Extension;

namespace QFramework.Example
{
	public class NewPlayerGuideFingerMoveElement : UIElement
	{
		private RectTransform fingerRect;
		private Transform startRect;
		private Transform endRect;
		private Vector3 moveForward;
		private float mSpeed = 1;
		private const int MOVETIME = 1;

		private float Timer;

		[SerializeField] public RectTransform Rt_FingerMove;
		[SerializeField] public RectTransform Tr_Finger1;
		[SerializeField] public Animator Tr_Finger2;

		private void Update()
		{
			if (startRect == null || endRect == null)
				return;

			Timer -= Time.deltaTime;

			// Scaled by deltaTime over MOVETIME, the finger covers the whole start-to-end offset
			// in one second. It then snaps back to the start and the offset is recomputed, in case
			// the targets have moved. Example: offset (200,0,0), 0.5 s in, the finger is at start
			// + (100,0,0).
			Tr_Finger1.position += moveForward * Time.deltaTime * mSpeed / MOVETIME;
			if (Timer <= 0)
			{
				Timer = MOVETIME;
				moveForward = endRect.position - startRect.position;
				Tr_Finger1.position = startRect.position;
			}
		}

		public void FnSetMove(Transform start, Transform end)
		{
			Tr_Finger1.SetActive(true);
			Tr_Finger2.SetActive(false);

			if (start == null || end == null)
			{
				this.SetActive(false);
				return;
			}

			endRect = end;
			startRect = start;
			Tr_Finger1.position = start.position;
			moveForward = start.position - end.position;
			// Subtracting and then negating leaves end minus start, the direction from start
			// toward end.
			moveForward = -moveForward;
			Timer = MOVETIME;

			this.SetActive(true);
		}


		/// <summary>
		/// This overload does not touch startRect or endRect, so values left by an earlier
		/// two-point call stay in place for Update.
		/// </summary>
		public void FnSetMove(Transform start)
		{
			if (start == null)
			{
				this.SetActive(false);
				return;
			}
			Tr_Finger1.SetActive(false);
			Tr_Finger2.SetActive(true);
			Tr_Finger2.SetPosition(start.position);
			this.SetActive(true);
		}
		
		
		protected override void OnBeforeDestroy()
		{
		}

		public void Clear()
		{
			Rt_FingerMove = null;
			Tr_Finger1 = null;
			Tr_Finger2 = null;
		}

		public override string ComponentName
		{
			get { return "NewPlayerGuideFingerMoveElement"; }
		}
	}
}
