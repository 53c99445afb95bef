/*
 * Holds a ScrollRect's scrollbar handles at fixed sizes. Start optionally waits one frame, then
 * sets each present scrollbar's size, value and continuous stepping, and subscribes
 * OnValueChanged. OnValueChanged reapplies the forced sizes on every scroll, since the ScrollRect
 * sets scrollbar sizes itself when its content moves. OnDestroy removes the listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollbarForceSize : MonoBehaviour
{
	/// <summary>
	/// Handle sizes as fractions of the track, as Scrollbar.size expects.
	/// </summary>
	public float m_ForcedHorizontalSize;
	public float m_ForcedVerticalSize;

	private ScrollRect m_ScrollRect;
	private Scrollbar m_HorizontalScrollbar;
	private Scrollbar m_VerticalScrollbar;

	public bool m_WaitOneFrame = true;

	IEnumerator Start()
	{
		// When set, the setup runs on the frame after Start instead of immediately.
		if (m_WaitOneFrame) { yield return null; }

		m_ScrollRect = GetComponent<ScrollRect>();

		if (m_ScrollRect == null)
		{
			Debug.LogWarning("ScrollbarForceSize :: Start WARNING : Cannot find required component ScrollRect");
			yield break;
		}
		m_ScrollRect.onValueChanged.AddListener(OnValueChanged);

		m_HorizontalScrollbar = GetComponent<ScrollRect>().horizontalScrollbar;
		if (m_HorizontalScrollbar != null)
		{
			m_HorizontalScrollbar.size = m_ForcedHorizontalSize;
			// Value 1 puts the handle at the scrollbar's end value.
			m_HorizontalScrollbar.value = 1f;
			m_HorizontalScrollbar.numberOfSteps = 0; //no step
		}

		m_VerticalScrollbar = GetComponent<ScrollRect>().verticalScrollbar;
		if (m_VerticalScrollbar != null)
		{
			m_VerticalScrollbar.size = m_ForcedVerticalSize;
			m_VerticalScrollbar.value = 1f;
			m_VerticalScrollbar.numberOfSteps = 0; //no step
		}
	}

	/** Unity callback **/
	void OnDestroy()
	{
		if (m_ScrollRect != null)
		{
			// Without removing the listener, the ScrollRect would keep calling into this destroyed
			// component.
			m_ScrollRect.onValueChanged.RemoveListener(OnValueChanged);
			m_ScrollRect = null;
		}

		m_HorizontalScrollbar = null;
		m_VerticalScrollbar = null;
	}

	public void OnValueChanged(Vector2 aValue)
	{
		if (m_HorizontalScrollbar != null)
		{
			m_HorizontalScrollbar.size = m_ForcedHorizontalSize;
		}
		if (m_VerticalScrollbar != null)
		{
			m_VerticalScrollbar.size = m_ForcedVerticalSize;
		}
	}
}
