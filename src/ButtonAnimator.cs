/*
 * Mirrors pointer events and the enabled and selected state onto Animator bool parameters. It
 * keeps the last selected and disabled values in fields so that OnEnable can apply them again each
 * time the object is reactivated.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAnimator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	private bool m_WasDisabled;
	private bool m_WasSelected;

	public bool Selected
	{
		set
		{
			m_Selected = value;
			m_Animator.SetBool("Selected", m_Selected);
			m_WasSelected = m_Selected; //When set, force the value otherwise we can't switch back to unselected
		}
	}

	public Animator m_Animator;
	private bool m_Selected;

	void OnEnable()
	{
		// Goes through the setter so the stored selection is pushed to the animator again on every
		// enable.
		Selected = m_WasSelected; //Just update the animator and does'nt store the value

		if (m_WasDisabled == false)
			Enable();
		else
			Disable();
	}

	public void Enable()
	{
		m_Animator.SetBool("Disabled", false);
		m_WasDisabled = false;
	}

	public void Disable()
	{
		m_Animator.SetBool("Disabled", true);
		m_WasDisabled = true;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		m_Animator.SetBool("MouseOver", true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		m_Animator.SetBool("MouseOver", false);
		// Pressed is cleared as well, so a press whose pointer leaves the button before a
		// pointer-up does not stay shown.
		m_Animator.SetBool("Pressed", false);//Just in case
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		m_Animator.SetBool("Pressed", true);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		m_Animator.SetBool("Pressed", false);
	}
}
