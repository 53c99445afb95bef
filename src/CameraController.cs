/*
 * Drives the gameplay camera with two independent state machines, one for position and one for
 * rotation, each in IDLE, MOVETO or FOLLOWTARGET. Public calls store the request data in fields,
 * pass a priority check, and switch the machine. The state actions then run in LateUpdate, after
 * other scripts have moved things that frame. A move eases from the pose captured on entry to a
 * destination over a fixed duration, while following chases a target at a capped speed.
 */
using UnityEngine;
using System;

[Serializable]
public class CamMoveTo
{
	public CamMoveToBase m_Pos;
	public CamMoveToBase m_Ori;

	/// <summary>
	/// Position and orientation get separate CamMoveToBase objects with the same destination,
	/// duration, priority and curve.
	/// </summary>
	public CamMoveTo(Transform aDest, float aDuration, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW, AnimationCurve aCurve = null)
	{
		m_Pos = new CamMoveToBase(aDest, aDuration, aPriority, aCurve);
		m_Ori = new CamMoveToBase(aDest, aDuration, aPriority, aCurve);
	}

	public CamMoveTo(CamMoveToBase aPos, CamMoveToBase aOri)
	{
		m_Pos = aPos;
		m_Ori = aOri;
	}

	/// <summary>
	/// The orientation part is a separate object holding the same values, including the same curve
	/// instance.
	/// </summary>
	public CamMoveTo(CamMoveToBase aPosAndOri)
	{
		m_Pos = aPosAndOri;
		m_Ori = new CamMoveToBase(aPosAndOri);
	}
}

[Serializable]
public class CamMoveToBase : CamDataBase
{
	public AnimationCurve m_Curve;
	public float m_Duration;
	public Transform m_To;

	public CamMoveToBase(Transform aDest, float aDuration, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW, AnimationCurve aCurve = null) : base(aPriority)
	{
		if (aCurve == null)
		{
			aCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		}
		m_To = aDest;
		m_Duration = aDuration;
		m_Curve = aCurve;
	}

	public CamMoveToBase(CamMoveToBase aCamMoveToBase)
	{
		// Also writes the default curve back into the source when it has none, so both objects end
		// up sharing that curve.
		if (aCamMoveToBase.m_Curve == null)
		{
			aCamMoveToBase.m_Curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		}
		m_To = aCamMoveToBase.m_To;
		m_Duration = aCamMoveToBase.m_Duration;
		m_Curve = aCamMoveToBase.m_Curve;
		// Copied last, because the parameterless base constructor set it to LOW.
		m_Priority = aCamMoveToBase.m_Priority;
	}
}

[Serializable]
public class CamDataBase
{
	public CAM_PRIORITY m_Priority;

	public CamDataBase()
	{
		m_Priority = CAM_PRIORITY.LOW;
	}

	public CamDataBase(CAM_PRIORITY aPriority)
	{
		m_Priority = aPriority;
	}
}

public class CameraController : MonoBehaviour
{
	public GameObject CloudProjector;
	private CamMoveToBase m_MoveToOri;
	private CamMoveToBase m_MoveToPos;
	private CamFollowTargetOri m_FollowTargetOri;
	private CamFollowTargetPos m_FollowTargetPos;
	/// <summary>
	/// Last accepted priority, shared by both machines. It starts at the enum's default value and
	/// is changed only by CheckPriority, never by SetIdle or by a move ending.
	/// </summary>
	private CAM_PRIORITY m_CurrentPriority;
	protected StateMachineGame mPosSM;
	protected StateMachineGame mOriSM;
	private Transform m_MoveToFromPos;
	/// <summary>
	/// Temporary objects holding the start pose of a move. They are created on MOVETO entry and
	/// destroyed on exit.
	/// </summary>
	private Transform m_MoveToFromOri;
	
	/// <summary>
	/// To keep in reference the Unity camera component.
	/// </summary>
	private Camera m_Camera;
	[HideInInspector]
	public bool m_IsInBirdView;

	public Camera CurCamera
	{
		get
		{
			return m_Camera;
		}
	}

	private void Awake()
	{
		m_Camera = GetComponent<Camera>();
		CameraUtils.RegisterCamera(ECameraCategoryType.Gameplay, m_Camera, false);
		mPosSM = new StateMachineGame();
		mOriSM = new StateMachineGame();
		mPosSM.AddState(CAM_STATE.IDLE);
		// Only MOVETO has an exit action, which frees its start-pose object. All per-frame work is
		// registered for LateUpdate.
		mPosSM.AddState(CAM_STATE.MOVETO, StateMachineGame.TypeActionState.OnEnter, (Action)EnterPosMoveTo);
		mPosSM.AddState(CAM_STATE.MOVETO, StateMachineGame.TypeActionState.LateUpdate, (Action)UpdatePosMoveTo);
		mPosSM.AddState(CAM_STATE.MOVETO, StateMachineGame.TypeActionState.OnExit, (Action)ExitPosMoveTo);
		mPosSM.AddState(CAM_STATE.FOLLOWTARGET, StateMachineGame.TypeActionState.OnEnter, (Action)EnterPosFollowTarget);
		mPosSM.AddState(CAM_STATE.FOLLOWTARGET, StateMachineGame.TypeActionState.LateUpdate, (Action)UpdatePosFollowTarget);
		mOriSM.AddState(CAM_STATE.IDLE);
		mOriSM.AddState(CAM_STATE.MOVETO, StateMachineGame.TypeActionState.OnEnter, (Action)EnterOriMoveTo);
		mOriSM.AddState(CAM_STATE.MOVETO, StateMachineGame.TypeActionState.LateUpdate, (Action)UpdateOriMoveTo);
		mOriSM.AddState(CAM_STATE.MOVETO, StateMachineGame.TypeActionState.OnExit, (Action)ExitOriMoveTo);
		mOriSM.AddState(CAM_STATE.FOLLOWTARGET, StateMachineGame.TypeActionState.OnEnter, (Action)EnterOriFollowTarget);
		mOriSM.AddState(CAM_STATE.FOLLOWTARGET, StateMachineGame.TypeActionState.LateUpdate, (Action)UpdateOriFollowTarget);
	}

	private void Update()
	{
		mPosSM.SMUpdate();
		mOriSM.SMUpdate();
	}

	private void FixedUpdate()
	{
		mPosSM.SMFixedUpdate();
		mOriSM.SMFixedUpdate();
	}

	private void LateUpdate()
	{
		mPosSM.SMLateUpdate();
		mOriSM.SMLateUpdate();
	}

	private void OnDestroy()
	{
		CameraUtils.UnregisterCamera(ECameraCategoryType.Gameplay);
	}

	/// <summary>
	/// Snaps the pose directly. A running move or follow state overwrites it on the next
	/// LateUpdate.
	/// </summary>
	public void SetTransform(Transform aTransform)
	{
		transform.position = aTransform.position;
		transform.rotation = aTransform.rotation;
	}

	public void SetIdle()
	{
		mPosSM.SetState(CAM_STATE.IDLE);
		mOriSM.SetState(CAM_STATE.IDLE);
	}

	public void MoveTo(CamMoveTo aData, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		// Both parts are checked against the level stored before the call; the stored level then
		// becomes the higher of the two data priorities.
		CAM_PRIORITY lPrevious = m_CurrentPriority;
		MoveToPos(aData.m_Pos, aPriority);
		CAM_PRIORITY lPosPriority = m_CurrentPriority;
		m_CurrentPriority = lPrevious;
		MoveToOri(aData.m_Ori, aPriority);
		if (lPosPriority > m_CurrentPriority)
		{
			m_CurrentPriority = lPosPriority;
		}
	}

	public void MoveToOri(CamMoveToBase aData, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		if (!CheckPriority(aData, aPriority))
		{
			return;
		}
		m_MoveToOri = aData;
		mOriSM.SetState((int)CAM_STATE.MOVETO, true);
	}

	public void MoveToPos(CamMoveToBase aData, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		if (!CheckPriority(aData, aPriority))
		{
			return;
		}
		m_MoveToPos = aData;
		mPosSM.SetState((int)CAM_STATE.MOVETO, true);
	}

	public void FollowTarget(CamFollowTarget aData, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		if (aData != null)
		{
			FollowTargetPos(aData.m_Pos, aPriority);
			FollowTargetOri(aData.m_Ori, aPriority);
		}
	}

	public void FollowTargetPos(CamFollowTargetPos aData, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		if (!CheckPriority(aData, aPriority))
		{
			return;
		}
		if (aData != null)
		{
			m_FollowTargetPos = aData;
		}
		// When already following, entry is run here directly, so the camera snaps at once to the
		// new target and offset.
		if (mPosSM.CompareState(CAM_STATE.FOLLOWTARGET))
		{
			EnterPosFollowTarget();
		}
		mPosSM.SetState(CAM_STATE.FOLLOWTARGET);
	}

	public void FollowTargetOri(CamFollowTargetOri aData, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		if (!CheckPriority(aData, aPriority))
		{
			return;
		}
		if (aData != null)
		{
			m_FollowTargetOri = aData;
		}
		if (mOriSM.CompareState(CAM_STATE.FOLLOWTARGET))
		{
			EnterOriFollowTarget();
		}
		mOriSM.SetState(CAM_STATE.FOLLOWTARGET);
	}

	private void EnterOriMoveTo()
	{
		// Captures the start rotation in its own object, so the interpolation always starts from
		// the pose at entry rather than from the changing current pose.
		m_MoveToFromOri = new GameObject("CamFromOri").transform;
		m_MoveToFromOri.rotation = transform.rotation;
	}

	private void UpdateOriMoveTo()
	{
		// A duration of 2 with a timer of 0.5 gives t = 0.25. The cap at 1 keeps the curve input
		// in range on the last frame.
		float t = Mathf.Min(1f, mOriSM.StateTimer / m_MoveToOri.m_Duration);
		// m_To is read every frame, so a destination that moves during the move is tracked.
		transform.rotation = Quaternion.Slerp(m_MoveToFromOri.rotation, m_MoveToOri.m_To.rotation, m_MoveToOri.m_Curve.Evaluate(t));
		// Switching to IDLE runs the exit action, which destroys the start-pose object.
		if (mOriSM.StateTimer >= m_MoveToOri.m_Duration)
		{
			mOriSM.SetState(CAM_STATE.IDLE);
		}
	}

	private void ExitOriMoveTo()
	{
		Destroy(m_MoveToFromOri.gameObject);
	}

	private void EnterPosMoveTo()
	{
		m_MoveToFromPos = new GameObject("CamFromPos").transform;
		m_MoveToFromPos.position = transform.position;
	}

	private void UpdatePosMoveTo()
	{
		float t = Mathf.Min(1f, mPosSM.StateTimer / m_MoveToPos.m_Duration);
		transform.position = Vector3.Lerp(m_MoveToFromPos.position, m_MoveToPos.m_To.position, m_MoveToPos.m_Curve.Evaluate(t));
		if (mPosSM.StateTimer >= m_MoveToPos.m_Duration)
		{
			mPosSM.SetState(CAM_STATE.IDLE);
		}
	}

	private void ExitPosMoveTo()
	{
		Destroy(m_MoveToFromPos.gameObject);
	}

	private void EnterPosFollowTarget()
	{
		transform.position = m_FollowTargetPos.m_Target.position + m_FollowTargetPos.m_Offset;
	}

	private void UpdatePosFollowTarget()
	{
		Vector3 lTargetPosition = m_FollowTargetPos.m_Target.position + m_FollowTargetPos.m_Offset;
		// The Epsilon floor keeps the division below finite when the camera already sits on the
		// target.
		float lDistance = Mathf.Max(Vector3.Distance(transform.position, lTargetPosition), Mathf.Epsilon);
		// The fraction speed*dt/distance caps each step at m_MoveMaxSpeed*dt units. Speed 10, dt
		// 0.02 and distance 5 give 0.04, a step of 0.2. Within 0.2 of the point, the clamp reaches
		// 1 and the camera lands on it.
		Vector3 lPosition = Vector3.Lerp(transform.position, lTargetPosition, Mathf.Clamp01(m_FollowTargetPos.m_MoveMaxSpeed * Time.deltaTime / lDistance));
		transform.position = new Vector3(lPosition.x, lPosition.y, lPosition.z);
	}

	public void EnterOriFollowTarget()
	{
		// In bird view, the orientation follow leaves the rotation untouched.
		if (!m_IsInBirdView)
		{
			transform.rotation = Quaternion.LookRotation(m_FollowTargetOri.m_Target.position - transform.position);
		}
	}

	private void UpdateOriFollowTarget()
	{
		if (!m_IsInBirdView)
		{
			Vector3 direction = m_FollowTargetOri.m_Target.position - transform.position;
			Quaternion lookRotation = Quaternion.LookRotation(direction);
			// The same capping in degrees: speed 90 at dt 0.02 allows 1.8 degrees, so a 30-degree
			// gap gives a fraction of 0.06.
			float angle = Mathf.Max(Quaternion.Angle(transform.rotation, lookRotation), Mathf.Epsilon);
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Mathf.Clamp01(m_FollowTargetOri.m_RotMaxSpeed * Time.deltaTime / angle));
		}
	}

	private bool CheckPriority(CamDataBase aData, CAM_PRIORITY aPriority)
	{
		// A request is refused only when the stored level is strictly higher than aPriority. On
		// success, the stored level becomes the data's own m_Priority, which can differ from
		// aPriority.
		if (m_CurrentPriority > aPriority)
		{
			return false;
		}
		m_CurrentPriority = aData.m_Priority;
		return true;
	}
}
