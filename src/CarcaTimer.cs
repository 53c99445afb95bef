/*
 * Measures wall-clock milliseconds between consecutive Update calls from DateTime.Now ticks; Start
 * sets the reference point and zeroes the result, and GetTime returns the last interval.
 */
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
		m_PreviousFrameTime = DateTime.Now.Ticks / (double)TimeSpan.TicksPerMillisecond;
		m_RealFrameTime = 0.0;
	}

	public void Update()
	{
		double now = DateTime.Now.Ticks / (double)TimeSpan.TicksPerMillisecond;
		m_RealFrameTime = now - m_PreviousFrameTime;
		m_PreviousFrameTime = now;
	}

	public double GetTime()
	{
		return m_RealFrameTime;
	}
}
