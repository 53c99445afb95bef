/*
 * Applies an inspector depth to the assigned camera once, at start, to set its drawing order.
 */
using UnityEngine;

public class CompanyScreen : MonoBehaviour {
	public Camera m_Camera;

	public float m_DepthScreen;

	void Start()
	{
		m_Camera.depth = m_DepthScreen;
	}

}
