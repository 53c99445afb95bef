/*
 * Relays touch callbacks for a target object. The input side calls OnTouchDown, OnTouchMove and
 * OnTouchUp with a TouchInfo. Each call goes to its subscribers unless input is blocked or the
 * touch moved too far. Clear drops the target and every subscriber.
 */
using System;
using UnityEngine;

namespace allalor.carcassonne.input
{
	public class ClickDetector : MonoBehaviour
	{
		public GameObject TargetObject;

		public EInputSelectionOrder SelectionOrder;

		[BitMask]
		public ESelectionTriggerType SelectionTriggers;

		public event Action<TouchInfo> OnTouchUpDetection;

		public event Action<TouchInfo> OnTouchDownDetection;

		public event Action<TouchInfo> OnTouchMoveDetection;

		public bool IsInputBlocked { get; private set; }

		public void SetTargetObject(GameObject aTargetObject)
		{
			TargetObject = aTargetObject;
		}

		public void Clear()
		{
			TargetObject = null;
			this.OnTouchUpDetection = null;
			this.OnTouchDownDetection = null;
			this.OnTouchMoveDetection = null;
		}

		public void OnTouchUp(TouchInfo aTouchInfo)
		{
			if (!IsInputBlocked)
			{
				if (this.OnTouchUpDetection == null)
				{
					return;
				}
				// Up fires only when the release is within 50 of the start position; for example,
				// a release 30 away counts as a tap and one 60 away does not.
				if (aTouchInfo.DistanceFromStartPos < 50f)
				{
					this.OnTouchUpDetection(aTouchInfo);
				}
			}
		}

		public void OnTouchMove(TouchInfo aTouchInfo)
		{
			if (!IsInputBlocked && this.OnTouchMoveDetection != null)
			{
				this.OnTouchMoveDetection(aTouchInfo);
			}
		}

		public void OnTouchDown(TouchInfo aTouchInfo)
		{
			// Down also needs the touch to be off the GUI, to have under 50 total travel, and to
			// be under 20 from its start.
			if (!IsInputBlocked && this.OnTouchDownDetection != null && !aTouchInfo.m_IsOverGUI && (!(aTouchInfo.m_ScreenDistanceTraveled >= 50f) && !(aTouchInfo.DistanceFromStartPos >= 20f)))
			{
				this.OnTouchDownDetection(aTouchInfo);
			}
		}

		public void BlockInputDetection()
		{
			IsInputBlocked = true;
		}

		public void UnblockInputDetection()
		{
			IsInputBlocked = false;
		}
	}
}
