using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollToggler : MonoBehaviour
{
	[Serializable]
	public struct ToggleStruct
	{
		[HideInInspector]
		public string Identifiant;
		public Button m_Button;
		public Image m_HighlightImage;
		public ScrollRect m_ScrollRect;
		public List<LayoutElementDummy> m_PagesData;
	}

	public List<ToggleStruct> m_ToggleData;
	private int m_CurrentIndex;


	public void OnScrollValueChanged()
	{
		ToggleStruct currentToggle = m_ToggleData[m_CurrentIndex];
		float viewportHeigth = currentToggle.m_ScrollRect.viewport.rect.height;
		RectTransform rectTransform =
			currentToggle.m_PagesData[0].gameObject.transform.parent.gameObject.GetComponent<RectTransform>();
		float scrollPosition = rectTransform.anchoredPosition.y;
		//create variable to use for if need to stop the loop cause it is to far under
		int i;
		int count = currentToggle.m_PagesData.Count;
		for (i = 0; i < count; i++)
		{
			LayoutElementDummy dummy = currentToggle.m_PagesData[i];
			Text pageText = dummy.m_Target;
			if (pageText.isActiveAndEnabled)
				rectTransform = pageText.rectTransform;
			else
				rectTransform = dummy.GetComponent<RectTransform>();
			float top = -(rectTransform.anchoredPosition.y + rectTransform.pivot.y*rectTransform.sizeDelta.y);
			float height = rectTransform.sizeDelta.y;
			if (top < scrollPosition)
			{
				//bottom is over the top
				//need to check if we over-passed the top too
				if (top + height >= scrollPosition)
				{
					//bottom twix: need to show
					dummy.gameObject.SetActive(true);
				}
				else
				{
					//bottom and top are over: need hiding
					dummy.gameObject.SetActive(false);
				}
			}
			else if (scrollPosition + viewportHeigth >= top)
			{
				//bottom will be visible in viewport
				// need to show
				dummy.gameObject.SetActive(true);
			}
			else
				break;
			//no need to calculate further, they are under viewport
		}
		for (; i < count; i++)
			//need to hide them all
			currentToggle.m_PagesData[i].gameObject.SetActive(false);
	}
}
