/*
 * Accumulates Time.deltaTime each time its owner calls Update. Update adds time whether or not the
 * timer is started, and IsStarted only reports the flag set by Start and Stop.
 */
using UnityEngine;


public class Timer
{
	float m_Time;
	bool m_Started;

	public Timer()
	{
		m_Time = 0.0f;
		m_Started = false;
	}

	public bool IsStarted
	{
		get { return m_Started; }
	}

	public void Start()
	{
		m_Started = true;
	}

	public void Stop()
	{
		m_Started = false;
	}

	public void Reset()
	{
		m_Time = 0.0f;
	}

	public float GetTime()
	{
		return m_Time;
	}

	public void Update()
	{
		m_Time += Time.deltaTime;
	}
}
