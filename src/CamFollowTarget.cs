/*
 * Data for the camera's follow mode. CamFollowTarget pairs a position part (offset and maximum
 * move speed) with an orientation part (maximum rotation speed). Both parts aim at one target and
 * carry one priority, which CameraController checks before switching state.
 */
using UnityEngine;
using System;

[Serializable]
public class CamFollowTargetPos : CamFollowTargetBase
{
	public float m_MoveMaxSpeed;
	public Vector3 m_Offset;

	/// <summary>
	/// Priority defaults to LOW when not given, as in every constructor here.
	/// </summary>
	public CamFollowTargetPos(Transform aTarget, Vector3 aOffset, float aMoveMaxSpeed, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW) : base(aTarget, aPriority)
	{
		m_Offset = aOffset;
		m_MoveMaxSpeed = aMoveMaxSpeed;
	}
}

[Serializable]
public class CamFollowTargetOri : CamFollowTargetBase
{
	public float m_RotMaxSpeed;

	public CamFollowTargetOri(Transform aTarget, float aRotMaxSpeed, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW) : base(aTarget, aPriority)
	{
		m_RotMaxSpeed = aRotMaxSpeed;
	}
}

[Serializable]
public class CamFollowTargetBase : CamDataBase
{
	/// <summary>
	/// Read every frame by the follow states, so the camera keeps tracking the target as it moves.
	/// </summary>
	public Transform m_Target;

	public CamFollowTargetBase(Transform aTarget, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW) : base(aPriority)
	{
		m_Target = aTarget;
	}
}

[Serializable]
public class CamFollowTarget
{
	public CamFollowTargetPos m_Pos;
	public CamFollowTargetOri m_Ori;

	public CamFollowTarget(Transform aTarget, Vector3 aOffset, float aMoveMaxSpeed, float aRotMaxSpeed, CAM_PRIORITY aPriority = CAM_PRIORITY.LOW)
	{
		m_Pos = new CamFollowTargetPos(aTarget, aOffset, aMoveMaxSpeed, aPriority);
		m_Ori = new CamFollowTargetOri(aTarget, aRotMaxSpeed, aPriority);
	}
}
