/*
 * Shows a popup with the name and icon of an unlocked achievement, plays a sound when the sound
 * manager exists, and runs a coroutine: play the "In" animation, wait m_TimeOnScreen, play "Out",
 * wait one second, then close. With the default 5 seconds, the popup closes about 6 seconds after
 * Initialize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using allalor.screenmanager;
using UnityEngine.UI;

public class AchievementUnlockedNotification : BaseScreen
{
	public AutoLocalizationTMP AchievementUnloked;
	public Image AchievementImage;
	public Animator m_Animator;
	public AchievementData m_AchievementData;
	public float m_TimeOnScreen = 5f;

	public void Initialize(AchievementData aAchievementData)
	{
		m_AchievementData = aAchievementData;
		AchievementUnloked.SetNewKey(m_AchievementData.m_NameId);
		AchievementImage.sprite = m_AchievementData.m_Icon;

		if (SoundManager.IsInstantiated)
		{
			SoundManager.Instance.PlaySound(ESFXs.FeatureCompleted);
		}
		StartCoroutine(DoWaitAndClose());
	}

	private IEnumerator DoWaitAndClose()
	{
		m_Animator.SetTrigger("In");
		yield return new WaitForSeconds(m_TimeOnScreen);
		// The "In" trigger is reset so that a trigger that was never used up does not replay the
		// entry animation.
		m_Animator.ResetTrigger("In");
		m_Animator.SetTrigger("Out");
		yield return new WaitForSeconds(1f);
		Close();
	}
}
