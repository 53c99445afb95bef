/*
 * A paged help popup in which Previous and Next move through m_Pages, showing only the current
 * page.
 */
using allalor.screenmanager;
using UnityEngine.UI;

public class Popup_FieldExplanation : BaseScreen
{
	public Button Btn_Previous;
	public Button Btn_Next;
	public Button Btn_Ok;
	public Button Btn_Close;

	public UnityEngine.GameObject[] m_Pages;

	private int m_CurrentPage = 0;
	// Use this for initialization
	void Start()
	{
		Refresh();
	}

	public void OnClickPrevious()
	{
		m_CurrentPage--;

		// Clamps at the first page.
		if (m_CurrentPage < 0)
		{
			m_CurrentPage = 0;
		}

		Refresh();
	}

	public void OnClickNext()
	{
		// Next does nothing on the last page.
		if (m_CurrentPage < m_Pages.Length - 1)
		{
			m_CurrentPage++;

			Refresh();
		}
	}

	public void OnClickOk()
	{
		Close();
	}

	public void OnClickClose()
	{
		Close();
	}

	void Refresh()
	{
		for (int i = 0; i < m_Pages.Length; i++)
		{
			m_Pages[i].SetActive(i == m_CurrentPage);
		}


		Btn_Previous.gameObject.SetActive(m_CurrentPage > 0);
		Btn_Next.gameObject.SetActive(m_CurrentPage < m_Pages.Length - 1);
		// Ok shows only on the last page, so with a single page Ok is the only button shown.
		Btn_Ok.gameObject.SetActive(!Btn_Next.gameObject.activeSelf);
	}
}
