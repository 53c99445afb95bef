/*
 * Pins a RectTransform's anchored 3D position to a fixed value, writing it in both Update and
 * LateUpdate so other changes made during the frame are overwritten.
 */
using UnityEngine;

public class ForceRectTransformToPosition : MonoBehaviour 
{
	public RectTransform m_RectTransform;
	public Vector3 m_Position;

	private void Update()
	{
		m_RectTransform.anchoredPosition3D = m_Position;
	}

	private void LateUpdate()
	{
		m_RectTransform.anchoredPosition3D = m_Position;
	}
}
