/*
 * Plays one bounce for a meeple, either through Animator triggers or through LeanTween tweens, as
 * the AnimWithAnimator config flag chooses. On the Animator path, the trigger depends on bird view
 * and on whether the parent is tilted near ±90° about x. On the tween path, the piece moves up
 * then down in 3D view, or grows then shrinks in bird view, with each half lasting 0.2 seconds.
 * CancelBounce fires the cancel trigger, or stops the tweens and restores the position and scale
 * that ResetStartValues recorded.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MeepleBounce : MonoBehaviour
{
    private const string TRIGG_ANIM_UP_DOWN = "TriggerJumpOrthoView";
    private const string TRIGG_ANIM_SCALE = "TriggerJumpTopView";
    private const string TRIGG_ANIM_UP_DOWN_FIELD = "TriggerOnTheBackOrthoView";
    private const string TRIGG_ANIM_SCALE_FIELD = "TriggerOnTheBackTopView";
    private const string TRIGG_ANIM_CANCEL = "TriggerCancel";

    /// <summary>
    /// Tweens of the running half; their completion callbacks set them to null, so a non-null value
    /// means that half is still playing.
    /// </summary>
    LTDescr m_Up;
    LTDescr m_Down;

    /// <summary>
    /// Captured in Start and by ResetStartValues. If the meeple moves without a new call,
    /// CancelBounce snaps it back to the old place.
    /// </summary>
    Vector3 m_StartPos;
    Vector3 m_StartScale;

    Animator m_Animator;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        if (m_Animator == null)
        {
            Debug.LogError("MeepleBounce::Start Animator is NULL");
        }
        ResetStartValues();
    }

    public void ResetStartValues()
    {
        m_StartPos = transform.position;
        m_StartScale = transform.localScale;
    }

    public void StartBounce(bool aIsBirdView)
    {
        if (m_Animator == null)
        {
            Debug.LogError("MeepleBounce::Start Animator is NULL");
            return;
        }

        if (MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.AnimWithAnimator == true)
        {
            // Uses a 1° tolerance, so a parent x angle of 89.5 picks the OnTheBack triggers.
            if (MathUtil.ApproxEqual(transform.parent.eulerAngles.x, 90.0f,1.0f) || MathUtil.ApproxEqual(transform.parent.eulerAngles.x, -90.0f, 1.0f))
            {
                m_Animator.SetTrigger(aIsBirdView ? TRIGG_ANIM_SCALE_FIELD : TRIGG_ANIM_UP_DOWN_FIELD);
            }
            else
            {
                m_Animator.SetTrigger(aIsBirdView ? TRIGG_ANIM_SCALE : TRIGG_ANIM_UP_DOWN);
            }
        }
        else if (aIsBirdView == false)
        {
            m_Up = LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y + MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceMoveY, transform.position.z), 0.2f).setOnComplete(() =>
            {
                m_Up = null;

                // The down target is taken from the position at the end of the up tween, so the
                // piece comes back by the same BounceMoveY.
                m_Down = LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y - MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceMoveY, transform.position.z), 0.2f).setOnComplete(() =>
                {
                    m_Down = null;
                });
            });
        }
        else
        {
            m_Up = LeanTween.scale(gameObject, new Vector3(transform.localScale.x + MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceScale, transform.localScale.y + MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceScale, transform.localScale.z + MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceScale), 0.2f).setOnComplete(() =>
            {
                m_Up = null;

                // As with moving, the shrink target is taken from the scale reached after growing,
                // so it returns by BounceScale on each axis.
                m_Down = LeanTween.scale(gameObject, new Vector3(transform.localScale.x - MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceScale, transform.localScale.y - MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceScale, transform.localScale.z - MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.BounceScale), 0.2f).setOnComplete(() =>
                {
                    m_Down = null;
                });
            });
        }
    }

    public void CancelBounce()
    {
        if (MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.AnimWithAnimator == true)
        {
            // The Animator path leaves position and scale untouched and relies on m_Animator
            // having been set in Start.
            m_Animator.SetTrigger(TRIGG_ANIM_CANCEL);
        }
        else
        {
            if (m_Up != null)
                LeanTween.cancel(m_Up.id);

            if (m_Down != null)
                LeanTween.cancel(m_Down.id);

            m_Up = null;
            m_Down = null;

            transform.position = m_StartPos;
            transform.localScale = m_StartScale;
        }
    }
}
