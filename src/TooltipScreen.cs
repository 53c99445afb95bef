/*
 * Tooltip screen that fills a title and message and places its text box next to a given transform;
 * OnCloseClick removes it through ScreenManager.
 */
using UnityEngine;
using allalor.screenmanager;
using TMPro;
using UnityEngine.UI;

public class TooltipScreen : BaseScreen
{
	public TextMeshProUGUI m_TitleText;
	public TextMeshProUGUI m_MessageText;
	public Transform m_TextBoxParent;

	public void SetInfo(BaseScreen aParentScreen, Transform aPosition, Vector3 aOffset, string aTitle, string aMessage)
	{
		// The screen is aligned with its parent first, then only the text box is moved to the
		// target position plus the offset.
		this.transform.position = aParentScreen.transform.position;
		m_TitleText.text = aTitle;
		m_MessageText.text = aMessage;
		m_TextBoxParent.position = aPosition.position + aOffset;
	}

	public void OnCloseClick()
	{
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
	}
}
