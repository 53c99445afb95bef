/*
 * Shows the latest chat text in a panel and closes it once m_DelayInSeconds pass. Text set while
 * the object is inactive is stored and applied on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LastChatMessage : MonoBehaviour
{
	[SerializeField]
	private Image m_ProfileImage;
	[SerializeField]
	private TextMeshProUGUI m_MessageBody;
	[SerializeField]
	private PanelController m_Panel;
	[SerializeField]
	private float m_DelayInSeconds;

	private string m_Text;
	private Sprite m_Sprite;
	private bool m_Showing;
	private float m_Elapsed;

	public void OnEnable()
	{
		m_MessageBody.text = m_Text;
		m_Elapsed = 0.0f;
		m_Showing = true;
	}

	public void SetImage(Sprite aProfileImage)
	{
	}

	public void SetText(string aText)
	{
		if (!gameObject.activeInHierarchy)
		{
			m_Text = aText;
		}
		else
		{
			m_MessageBody.text = aText;
		}
		// Resetting the timer keeps the panel open a full delay after each message; with a 3 s
		// delay, a message at 2 s moves closing to 5 s.
		m_Elapsed = 0.0f;
	}

	public void Update()
	{
		if (m_Showing)
		{
			m_Elapsed += Time.deltaTime;
			if (m_Elapsed > m_DelayInSeconds)
			{
				m_Showing = false;
				m_Panel.ClosePanel();
			}
		}
	}
}
