/*
 * Runs a loading overlay that puts its cameras at the top of the render order and plays out and in
 * animations through an Animator. The four OnTransition* methods only set two flags, and a caller
 * such as the scene manager polls those flags each frame to know when an animation has ended.
 * Without an Animator, the Play methods jump straight to the end state, so a polling caller never
 * waits.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseLoadingBlocker : MonoBehaviour, IBaseTransition
{
    private const int MAX_DEPTH_CAM = 100;

    public List<Camera> m_Camera;

    public Animator AnimatorTranistion;

    private string OUT = "TransitionOut";
    private string IN = "TransitionIn";

    public bool AnimOutIsFinished { get; private set; }

    public bool AnimInIsFinished { get; private set; }

    #region PUBLIC METHODS FOR ANIMATION
    private void Awake()
    {
        for (var i = 0; i < m_Camera.Count; i++)
        {
            // Each camera gets a depth just under MAX_DEPTH_CAM, with later list entries drawn on
            // top; with 3 cameras the depths are 97, 98 and 99.
            m_Camera[i].depth = MAX_DEPTH_CAM - m_Camera.Count + i;
        }

        AnimOutIsFinished = false;
        AnimInIsFinished = false;

        if (AnimatorTranistion == null)
        {
            Debug.Log("BaseTransitionScreen::OnAwake AnimatorTranistion is empty");
        }
    }

    /// <summary>
    /// Out start clears both flags, so a caller waiting on AnimOutIsFinished keeps waiting until
    /// OnTransitionOutEnd runs.
    /// </summary>
    public void OnTransitionOutStart()
    {
        AnimOutIsFinished = false;
        AnimInIsFinished = false;
    }

    public void OnTransitionOutEnd()
    {
        AnimOutIsFinished = true;
        AnimInIsFinished = false;
    }

    public void OnTransitionInStart()
    {
        AnimOutIsFinished = true;
        AnimInIsFinished = false;
    }

    public void OnTransitionInEnd()
    {
        AnimOutIsFinished = true;
        AnimInIsFinished = true;
    }

    public void PlayTransitionOut()
    {
        // With no Animator, the end state is set at once, so the caller's wait loop ends on its
        // first check.
        if (AnimatorTranistion == null)
        {
            OnTransitionOutEnd();
            return;
        }
        AnimatorTranistion.SetTrigger(OUT);
    }

    public void PlayTransitionIn()
    {
        if (AnimatorTranistion == null)
        {
            OnTransitionInEnd();
            return;
        }
        AnimatorTranistion.SetTrigger(IN);
    }
    #endregion
}
