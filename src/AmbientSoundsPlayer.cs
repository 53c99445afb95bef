using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AmbientSoundsPlayer : MonoBehaviour
{
	public int MaxSimultaneousSounds = 2;
	public float MinDelay = 4f;
	public float MaxDelay = 5f;
	public float ProbabilityOfSoundOnEnable=0.5f;
	public List<EAmbientSounds> SoundsToExclude;
	
	private List<EAmbientSounds> SoundsToPlay;
	
	private float m_currentWait;
	private float m_currentDelay;
	private int m_nbOfSoundPlaying;

	private void Awake()
	{
		Array values = Enum.GetValues(typeof (EAmbientSounds));
		SoundsToPlay = new List<EAmbientSounds>();
		foreach (var s in values)
		{
			if (SoundsToExclude.Contains((EAmbientSounds)s))
				continue;
			SoundsToPlay.Add((EAmbientSounds)s);
		}
	}

	private void Start()
	{
		m_currentDelay = GetRandomDelay();
		
		var rand = Random.Range(0, 100);
		var probability = Mathf.Min( Mathf.Max(ProbabilityOfSoundOnEnable,0), 1) * 100;
		if (rand < probability) {
			PlayNextSound();
		}
	}

	/// <summary>
	/// Unity Update
	/// </summary>
	private void Update()
	{
		OnUpdate();
		m_currentWait += Time.deltaTime;
			
		if (m_currentWait < m_currentDelay)
			return;
			
		m_currentWait = 0;
		PlayNextSound();
	}

	/// <summary>
	/// Custom Update that can be overriden
	/// </summary>
	protected virtual void OnUpdate()
	{
		
	}

	/// <summary>
	/// Request to play the next sound
	/// </summary>
	private void PlayNextSound()
	{
		m_currentDelay = GetRandomDelay();

		if (m_nbOfSoundPlaying >= MaxSimultaneousSounds)
			return;
		
		string key = GetNextSound().GetKey();
		if (MonoSingleton<SoundManager>.Instance.PlaySound(key, this.gameObject, OnSoundCompleted)) {
			m_nbOfSoundPlaying += 1;
		}
	}

	/// <summary>
	/// Get a random delay based on the configuration
	/// </summary>
	/// <returns>a random delay in seconds</returns>
	private float GetRandomDelay()
	{
		return Random.Range(MinDelay, MaxDelay);
	}
	
	/// <summary>
	/// Callback that is called when a sound is complete
	/// </summary>
	/// <param name="soundID"></param>
	private void OnSoundCompleted(string soundID)
	{
		m_nbOfSoundPlaying -= 1;
	}

	/// <summary>
	/// Pick a sound to play (customizable in inheritors)
	/// </summary>
	/// <returns>the sound that should be played next</returns>
	protected virtual EAmbientSounds GetNextSound()
	{
		int idx = Random.Range(0, SoundsToPlay.Count);
		return SoundsToPlay[idx];
	}
}
