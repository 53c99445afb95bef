/*
 * Base of the cross-promotion popups, which live under a CrossPromoView. Show activates the popup
 * over the view's modal background; Hide only deactivates it; Close hides it and the background,
 * forgets the popup to return to and reports the way back to the view's screen to analytics.
 */
using TorsaNix.Foundation;
using RentaBex.CrossPromo.Plugin.View;
using UnityEngine;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class CrossPromoPopup : MonoBehaviour
    {
        public string PopupName;

        protected CrossPromoView _crossPromoView;

        protected virtual void Awake()
        {
            _crossPromoView = GetComponentInParent<CrossPromoView>();
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            _crossPromoView.ShowBackground();
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Close(string navigationAction)
        {
            Hide();
            _crossPromoView.HideBackground();
            _crossPromoView.EmptyPreviousPopup();
            CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(_crossPromoView.ScreenNameForAnalytics, navigationAction);
        }
    }
}
