/*
 * Exposes two flags that track how far the out and in transition animations have got. The four On…
 * methods set them in the order out-start, out-end, in-start, in-end, and ScreenManager's switch
 * coroutine sets each trigger, then waits frame by frame until the matching flag turns true.
 */
using UnityEngine;

namespace allalor.screenmanager
{
    public class BaseTransitionScreen : BaseScreen
    {
        public Animator AnimatorTranistion;
        /// <summary>
        /// These strings are passed to Animator.SetTrigger, so they must match the trigger
        /// parameter names in the Animator.
        /// </summary>
        private string OUT = "TransitionOut";
        private string IN = "TransitionIn";

        public bool AnimOutIsFinished { get; private set; }
        public bool AnimInIsFinished { get; private set; }

        protected override void OnAwake()
        {
            AnimOutIsFinished = false;
            AnimInIsFinished = false;

            base.OnAwake();
        }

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
            AnimatorTranistion.SetTrigger(OUT);
        }

        public void PlayTransitionIn()
        {
            AnimatorTranistion.SetTrigger(IN);
        }
    }
}
