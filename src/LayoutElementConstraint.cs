/*
 * Forwards Unity layout queries to a Text, taken from the same object if none is assigned, and
 * returns 0 for every value when there is no target.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutElementConstraint : MonoBehaviour, ILayoutElement
{
	public Text m_Target;



	private void Awake()
	{
		if (m_Target == null)
			m_Target = GetComponent<Text>();
	}

	public float flexibleHeight {
		get { return m_Target ? m_Target.flexibleHeight : 0; }
	}

	public float flexibleWidth {
		get { return m_Target ? m_Target.flexibleWidth : 0; }
	}

	public int layoutPriority {
		get { return m_Target ? m_Target.layoutPriority : 0; }
	}

	public float minHeight {
		// Returns the text's preferred height as the minimum, so the element cannot shrink below
		// what the text needs.
		get { return m_Target ? m_Target.preferredHeight : 0; }
	}

	public float minWidth {
		get { return m_Target ? m_Target.minWidth : 0; }
	}

	public float preferredHeight {
		get { return m_Target ? m_Target.preferredHeight : 0; }
	}

	public float preferredWidth {
		get { return m_Target ? m_Target.preferredWidth : 0; }
	}

	/// <summary>
	/// Left empty because each value is read live from the target.
	/// </summary>
	public void CalculateLayoutInputHorizontal ()
	{
	}

	public void CalculateLayoutInputVertical ()
	{
	}
}
