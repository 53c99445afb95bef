/*
 * Central controller for the promo UI. On wake it creates the CrossPromoLogic from the manager's
 * REST client, starts and stops it with the component's enable state, and feeds each received
 * product into the banner. Popups open through here so it can remember the last catalogue or
 * interstitial, hide it when a detail page opens, restore it on back, and set the analytics
 * context and current screen at each step. It also fades two backgrounds: one behind message
 * popups and one general modal overlay.
 */
using RentaBex.CrossPromo.Plugin.Manager;
using UnityEngine;
using System;
using TorsaNix.Foundation;
using RentaBex.CrossPromo.Plugin.UI;
using RentaBex.CrossPromo.Plugin.Domain.Data;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.Logic;
using UnityEngine.UI;
using RentaBex.Common.Plugin.Utils;

namespace RentaBex.CrossPromo.Plugin.View
{
    [RequireComponent(typeof(CrossPromoManager))]
    public class CrossPromoView : MonoBehaviour
    {
        [Header("Background")]
        public float ModalBackgroundAlpha = .6f;
        public float ModalBackgroundAnimationDuration = .2f;

        [Serializable]
        public class UI
        {
            public Assets.Plugins.RentaBex.CrossPromo.Code.UI.Banner BannerImage;
            public MoreGamesPopup MoreGamesPopup;
            public GameDetailsPopup GameDetailsPopup;
            public InterstitialPopup InterstitialPopup;
            public MessagePopup MessagePopup;
            public Canvas Canvas;
            public CanvasScaler CanvasScaler;
            public Image Background;
            public Image BackgroundContainer;
        }

        public CrossPromoLogic CrossPromoLogic;

        public UI ui;

        public CrossPromoSkin Skin;

        public string ScreenNameForAnalytics = "home_screen";

        [HideInInspector]
        public int NbColumns = 3;

        private float _animSpeed = 0.25f;

        private Easer _ease = Ease.CubeInOut;

        private const string ContextCrossPromoInterstitial = "cross_promo_interstitial";
        private const string ContextCrossPromoMoreGames = "cross_promo_more_games";

        /// <summary>
        /// The popup to return to from a detail page. Null means there is none, and only the
        /// catalogue and the interstitial set it.
        /// </summary>
        private CrossPromoPopup _previousPopup;

        #region MonoBehaviour methods

        private void Awake()
        {
            // Done in Awake so the logic and its event subscription exist before OnEnable calls
            // Init. CrossPromoManager.Instance must already be available by then.
            CrossPromoLogic = new CrossPromoLogic(CrossPromoManager.Instance.RestAPI, this);
            CrossPromoLogic.ReceivingProductEvent += CrossPromoLogic_ReceivingProductEvent;
        }

        private void OnEnable()
        {
            // Paired with Dispose in OnDisable, so disabling and re-enabling the view restarts the
            // logic.
            CrossPromoLogic.Init();
        }

        private void OnDisable()
        {
            CrossPromoLogic.Dispose();
        }

        private void Start()
        {
            
        }

        #endregion

        #region Public methods

        public void RefreshSkin()
        {
            ui.MoreGamesPopup.RefreshSkin(Skin);
        }

        public void ToggleHorizontalBanner()
        {
            // Showing is asynchronous: a request is sent, and the banner appears only when
            // ReceivingProductEvent delivers a product to the callback below.
            if (ui.BannerImage.IsVisible())
            {
                ui.BannerImage.Hide();
            }
            else
            {
                CrossPromoLogic.BannerRequest();
            }
        }

        public void ShowMoreGamesPopup()
        {
            ui.MoreGamesPopup.Show();
            _previousPopup = ui.MoreGamesPopup;

            CoreApplication.Instance.AnalyticsManager.Context = ContextCrossPromoMoreGames;
            CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(ui.MoreGamesPopup.PopupName, "click_show_more_games");
        }

        public void ShowInterstitialPopup()
        {
            ui.InterstitialPopup.Show();
            _previousPopup = ui.InterstitialPopup;

            CoreApplication.Instance.AnalyticsManager.Context = ContextCrossPromoInterstitial;
            CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(ui.InterstitialPopup.PopupName, "click_show_interstitial");
        }

        public void ShowGameDetailsPopup(Product product, string navigationAction)
        {
            // The screen is recorded before the previous popup is hidden. _previousPopup is kept
            // so ShowPreviousPopup can bring that popup back.
            CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(ui.GameDetailsPopup.PopupName, navigationAction, product);
            if (_previousPopup != null) { _previousPopup.Hide(); }
            ui.GameDetailsPopup.Show(product);
        }

        public void ShowMessagePopup(string message)
        {
            ui.MessagePopup.Show(message);
            // Turning on raycasts makes the darkened container block input to everything behind
            // the message.
            ui.BackgroundContainer.raycastTarget = true;

            // Fades the container from clear to 75% black over 0.25 s with cubic easing.
            StartCoroutine(Easing.EaseFromTo(0f, .75f, _animSpeed, _ease, value =>
            {
                ui.BackgroundContainer.color = new Color(0f, 0f, 0f, value);
            }));
        }

        public void HideMessagePopup()
        {
            ui.MessagePopup.Hide();

            StartCoroutine(Easing.EaseFromTo(0.75f, 0f, _animSpeed, _ease, value =>
            {
                ui.BackgroundContainer.color = new Color(0f, 0f, 0f, value);
                // This is set on every easing step, so input behind the container is released as
                // soon as the fade-out starts, not when it ends.
                ui.BackgroundContainer.raycastTarget = false;
            }));
        }

        public void ShowPreviousPopup(Product fromProduct)
        {
            if (_previousPopup != null)
            {
                CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(_previousPopup.PopupName, "click_back", fromProduct);
                _previousPopup.Show();
            }
        }

        public void EmptyPreviousPopup()
        {
            // An interstitial's display time is tracked when the popup flow ends, before the
            // reference is dropped.
            if (_previousPopup as InterstitialPopup != null)
            {
                (_previousPopup as InterstitialPopup).TrackAdDisplayTime();
            }
            _previousPopup = null;
            // Clearing the context stops later analytics events from carrying the interstitial or
            // catalogue context.
            CoreApplication.Instance.AnalyticsManager.Context = null;
        }

        public bool ExistPreviousPopup()
        {
            return _previousPopup != null;
        }

        public bool IsPreviousPopup(CrossPromoPopup popup)
        {
            return _previousPopup == popup;
        }

        public void ShowBackground()
        {
            if (!ui.Background.gameObject.activeInHierarchy)
            {
                // Setting alpha to 0 before activation makes the cross-fade rise from transparent
                // to ModalBackgroundAlpha, 0.6 by default over 0.2 s, regardless of time scale.
                ui.Background.canvasRenderer.SetAlpha(0);
                ui.Background.gameObject.SetActive(true);

                ui.Background.CrossFadeAlpha(ModalBackgroundAlpha, ModalBackgroundAnimationDuration, true);
            }
        }

        public void HideBackground()
        {
            if (ui.Background.gameObject.activeInHierarchy)
            {
                ui.Background.CrossFadeAlpha(0, ModalBackgroundAnimationDuration, true);
                // Deactivation waits the same duration so the fade-out can finish first. The
                // string must match the method name exactly.
                Invoke("DeactivateBackground", ModalBackgroundAnimationDuration);
            }
        }

        #endregion

        #region Private methods

        private void DeactivateBackground()
        {
            ui.Background.gameObject.SetActive(false);
        }

        #endregion

        #region Callbacks

        private void CrossPromoLogic_ReceivingProductEvent(Product product)
        {
            // Each product received re-initialises the banner with that product and passes this
            // view along.
            ui.BannerImage.Init(product, this);
        }

        #endregion
    }
}
