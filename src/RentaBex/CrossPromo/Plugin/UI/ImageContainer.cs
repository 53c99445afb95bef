/*
 * Shows one image inside a game-details popup and reports taps back to that popup so it can zoom
 * the image. Init resets the image to empty and hidden, activates the container and turns on its
 * loading indicator, and HideLoading turns that indicator off. Whenever the container is disabled
 * it destroys its own GameObject, unless CanDestroyAfterClosing has been cleared.
 */
using System;
using System.ComponentModel;
using RentaBex.CrossPromo.Plugin.Utils;
using TorsaNix.Foundation;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.CrossPromo.Plugin.UI
{
#region inner classes
    public class ImageContainer : Container
    {
        #region UI components
        public ImageContainer.UI ui;

        [Serializable]
        public class UI
        {
            public Image Image;
        }

        #endregion // UI components

        #region Fields
        public bool CanDestroyAfterClosing = true;
        #endregion //Fields



        #region Methods
        public ImageContainer()
        {
        }



        public override void Init(GameDetailsPopup popup)
        {
            base.Init(popup);
            _popup = popup;

            // The sprite is cleared and the Image hidden so that an earlier picture never shows
            // while the loading indicator runs.
            this.ui.Image.sprite = null;
            this.ui.Image.gameObject.SetActive(false);

            this.gameObject.SetActive(true);
            this.uiContainer.Loading.gameObject.SetActive(true);
        }

        public void HideLoading()
        {
            this.uiContainer.Loading.gameObject.SetActive(false);
        }

		public void ImageContainer_Clicked()
        {
            this._popup.Zoom(this);
        }

		protected override void OnDisable()
        {
            // With the flag cleared, the container survives being hidden and can be enabled again.
            if (this.CanDestroyAfterClosing)
            {
                GameObject.Destroy(this.gameObject);
            }
        }
		#endregion Methods



    }
#endregion // inner classes
}
