/*
 * Full-screen ad built on the more-games grid, whose close button stays disabled while a countdown
 * of DelayBeforeSkip seconds runs. OnEnable records the start time unless the view reports this
 * popup as its previous one, in which case the earlier start time is kept. Update recomputes the
 * remaining whole seconds every frame, and Show refreshes by asking the logic for an interstitial.
 * The same start time is used to report how long the ad was displayed.
 */
using TorsaNix.Foundation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.Domain.Data;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class InterstitialPopup : MoreGamesPopup
    {
        #region UI components
		[Header("User Interface (\"InterstitialPopup\")")]
        public UIInterstitial uiInterstitial;

        [System.Serializable]
        public class UIInterstitial
        {
            public Button SkipButton;
  		    public TextMeshProUGUI TextSkipButton;
        }
        #endregion // UI components

        #region Fields
        private float _startTime;
        public int DelayBeforeSkip = 3;
        #endregion //Fields

        #region Unity Methods
        protected override void OnEnable()
        {
			base.OnEnable();

            if (!this._crossPromoView.IsPreviousPopup(this))
            {
                this._startTime = Time.time;
            }
        }

        void Update()
        {
            // The remainder is rounded up. With DelayBeforeSkip 3 and 0.4 s elapsed, 2.6
            // becomes 3 and the label reads "Close (3)". At 3 s, 0 remains and the button
            // unlocks.
            int countdown = Mathf.CeilToInt(this.DelayBeforeSkip - (Time.time - this._startTime));
            if (countdown > 0)
            {
                this.uiInterstitial.SkipButton.interactable = false;
                this.uiInterstitial.TextSkipButton.text = string.Format("Close ({0})", countdown);
            }
            else
            {
                this.uiInterstitial.SkipButton.interactable = true;
                this.uiInterstitial.TextSkipButton.text = "Close";
            }
        }
        #endregion    


        public override void Show()
        {
            base.Show();
            this.Refresh();
        }

        public void TrackAdDisplayTime()
        {
            // Elapsed seconds are rounded to three decimals, which is millisecond precision.
            var time = (float)System.Math.Round(Time.time - _startTime, 3);
            CoreApplication.Instance.AnalyticsManager.TrackAdDisplay(AnalyticsAdDisplayItem.AdTypes.Interstitial, false, false, time);
        }

        public void OnSkipButtonClicked()
        {
            this.Close("click_close");
        }

        protected override void Refresh()
        {
            // Refresh is also the orientation-change listener registered by the base class, so it
            // is skipped while the popup is hidden.
            if (this.gameObject.activeInHierarchy)
            {
				 _crossPromoView.CrossPromoLogic.InterstitialRequest();
            }
        }
    }
}
