/*
 * Flips a slider between 0 and 1 on each click while active. When deactivated, it plays a Shake
 * trigger instead, if an animator is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderToggleButton : MonoBehaviour {
    public Slider m_Slider;
    [SerializeField] private Animator mSliderAnimator;
    private bool mIsActivated = true;

    public void ChangeSliderValue()
    {
        if (mIsActivated)
        {
            // Example: (0 + 1) % 2 = 1 and (1 + 1) % 2 = 0.
            m_Slider.value = (m_Slider.value + 1) % 2;
        }
        else if(mSliderAnimator != null)
        {
            mSliderAnimator.SetTrigger("Shake");
        }
    }

    public void Activate(bool aIsActive)
    {
        mIsActivated = aIsActive;
    }
}
