using System;

public class CarcaTimer
{
	private double m_PreviousFrameTime;

	private double m_RealFrameTime;

	public CarcaTimer()
	{
		m_PreviousFrameTime = 0.0;
		m_RealFrameTime = 0.0;
	}

	public void Start()
	{
		m_PreviousFrameTime = DateTime.Now.TimeOfDay.TotalMilliseconds;
		m_RealFrameTime = DateTime.Now.TimeOfDay.TotalMilliseconds;
	}

	public void Update()
	{
		m_RealFrameTime = DateTime.Now.TimeOfDay.TotalMilliseconds - m_PreviousFrameTime;
		m_PreviousFrameTime = DateTime.Now.TimeOfDay.TotalMilliseconds;
	}

	public double GetTime()
	{
		return m_RealFrameTime;
	}
}
