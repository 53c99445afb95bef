/*
 * Adapts a canvas's scaling and the promo grid's column count to the device's orientation and
 * physical size. On start it measures the screen diagonal in inches from pixels and DPI, applies
 * the current orientation, then polls every 0.1 s for changes. Each switch to portrait or
 * landscape rewrites the CanvasScaler settings and NbColumns on the parent CrossPromoView, then
 * raises DeviceOrientationChangedEvent. MoreGamesPopup must be assigned before Start, because its
 * initial size sets the portrait reference width.
 */
using System.Collections;
using RentaBex.Common.Plugin.Utils;
using RentaBex.CrossPromo.Plugin.UI;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.CrossPromo.Plugin.Utils
{
    [RequireComponent(typeof(CanvasScaler))]
    public class DeviceScaler : MonoBehaviour
    {
        public MoreGamesPopup MoreGamesPopup;
        public event System.Action DeviceOrientationChangedEvent;

        /// <summary>
        /// Diagonal in inches. It stays 0 when no DPI is reported, which makes IsTablet false.
        /// </summary>
        private float _screenSize;

        private bool _isAllreadyResized;

        /// <summary>
        /// Not set in Start and begins at the enum default, so the first poll normally sees a
        /// change and applies the current orientation a second time.
        /// </summary>
        private ScreenOrientation _previousOrientation;
        private Vector2 _initialSize;

        private View.CrossPromoView _crossPromoView;
        private CanvasScaler _canvasScaler;

        private void Start()
        {
            _crossPromoView = this.GetComponentInParent<View.CrossPromoView>();
            _canvasScaler = this.GetComponent<CanvasScaler>();

            // Read once, so every later rotation sizes against the popup's original width rather
            // than a width already changed by scaling.
            _initialSize = MoreGamesPopup.uiMoreGamesPopup.RectTransform.sizeDelta;

           
            if (!_isAllreadyResized)
            {
                _isAllreadyResized = true;

                if (Screen.dpi > 0)
                {
                    // Pixels divided by dots per inch give inches. For example, 1536x2048 at 264
                    // dpi gives 5.82 by 7.76, a diagonal of about 9.7.
                    float screenWidth = (float)Screen.width / Screen.dpi;
                    float screenHeight = (float)Screen.height / Screen.dpi;
                    _screenSize = Mathf.Sqrt(screenWidth * screenWidth + screenHeight * screenHeight);
                    GalterixLogger.Info("devicescaler", "Screen diagonal size : " + _screenSize);
                }

                else GalterixLogger.Warning("devicescaler", "No DPI detected");
                
            }

            UpdateRotation(Screen.orientation);
            StartCoroutine(CheckScreenRotation());
        }

        protected IEnumerator CheckScreenRotation()
        {
            while (true)
            {
                var currentOrientation = Screen.orientation;
                if (currentOrientation != _previousOrientation)
                {
                    _previousOrientation = currentOrientation;
                    // Face-up, face-down and unknown readings are recorded but ignored, so the
                    // last portrait or landscape layout stays in place.
                    if (currentOrientation == ScreenOrientation.Portrait ||
                        currentOrientation == ScreenOrientation.PortraitUpsideDown
                        || currentOrientation == ScreenOrientation.LandscapeLeft ||
                        currentOrientation == ScreenOrientation.LandscapeRight)
                    {
                        UpdateRotation(currentOrientation);
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void UpdateRotation(ScreenOrientation screenOrientation)
        {
            bool orientationChanged = false;

            if (screenOrientation == ScreenOrientation.Portrait ||
                screenOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                GalterixLogger.Info("devicescaler.rotation", "Set rotation to Portrait");
                orientationChanged = true;
                _crossPromoView.NbColumns = 3;
                // Matching on width, with a reference width 40 units wider than the popup, makes
                // the popup span the screen width minus that margin at any pixel width.
                _canvasScaler.matchWidthOrHeight = 0f;
                _canvasScaler.referenceResolution = new Vector2(_initialSize.x + 40, 600);
            }
            else if (screenOrientation == ScreenOrientation.LandscapeLeft ||
                screenOrientation == ScreenOrientation.LandscapeRight)
            {
                GalterixLogger.Info("devicescaler.rotation", "Set rotation to Landscape");
                orientationChanged = true;
                _crossPromoView.NbColumns = IsTablet() ? 4 : 3;
                // Landscape matches on height instead, so the scale is the screen height divided
                // by 600.
                _canvasScaler.matchWidthOrHeight = 1f;

                _canvasScaler.referenceResolution = new Vector2(800, 600);
            }

            if (orientationChanged && DeviceOrientationChangedEvent != null)
            {
                DeviceOrientationChangedEvent();
            }
        }

        private bool IsTablet()
        {
            // Only handheld devices with a diagonal above 6 inches count. For example, 1080x1920
            // at 440 dpi is about 5.0 and keeps 3 columns.
            return SystemInfo.deviceType == DeviceType.Handheld && _screenSize > 6.0f;
        }
    }
}
