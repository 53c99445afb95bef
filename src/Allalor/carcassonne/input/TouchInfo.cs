/*
 * Holds the state of one touch. Raycast results go in a fixed array of 32 hits with a separate
 * count. It also keeps the highest selection order found with its objects, GUI flags, timing, and
 * screen positions from start to current.
 */
using System.Collections.Generic;
using UnityEngine;

namespace allalor.carcassonne.input
{
	public class TouchInfo
	{
		public const int MAX_HIT_COUNT = 32;

		public int m_TouchID;

		public RaycastHit m_ObjectHit;

		public RaycastHit[] m_ObjectsHit;

		/// <summary>
		/// Only the first m_ObjectsHitCount entries of m_ObjectsHit are meaningful, since the array
		/// is allocated once at MAX_HIT_COUNT.
		/// </summary>
		public int m_ObjectsHitCount;

		public EInputSelectionOrder HighestSelectionOrder;

		public List<GameObject> HighestSelectionOrderObjects;

		public bool m_TouchingInteractiveObject;

		public bool m_HasStartedOverGUI;

		public bool m_IsOverGUI;

		public GameObject m_UIHit;

		public GameObject m_NGUIUnderInput;

		public bool m_Released;

		public bool m_DoubleTap;

		public float m_LastTapDownRecorded;

		public float m_TimeTouch;

		public float m_ScreenDistanceTraveled;

		public Vector3 m_ScreenPosStart;

		public Vector3 m_ScreenPosCur;

		public Vector3 m_ScreenPosDelta;

		public Vector3 m_ScreenPosLast;

		public GameObject m_StartedOn;

		public GameObject m_LastObjectHit;

		public bool m_WasHeldDown;

		public bool m_IsClick;

		public bool m_IsDown;

		public bool m_IsUp;

		public bool m_IsMove;

		public bool m_IsHeldDown;

		public List<ClickDetector> ClickDetectorObjects = new List<ClickDetector>();

		public float DistanceFromStartPos
		{
			get
			{
				// This is the straight-line gap, not the path length; for example, (0,0,0) to
				// (30,40,0) gives 50, the cutoff ClickDetector uses.
				return Vector3.Distance(m_ScreenPosStart, m_ScreenPosCur);
			}
		}

		public TouchInfo(int aTouchId)
		{
			m_TouchID = aTouchId;
			m_ObjectsHit = new RaycastHit[MAX_HIT_COUNT];
		}

		public bool IsHighestOrderObject(GameObject targetObj)
		{
			return HighestSelectionOrderObjects.Contains(targetObj);
		}
	}
}
