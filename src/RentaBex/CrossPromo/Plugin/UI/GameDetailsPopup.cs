/*
 * Shows one product: its name, description and pictures, each picture in an ImageContainer made
 * from a prefab and filled by a download. Zoom shows a loaded picture large; Back returns to the
 * popup the product was chosen from.
 */
using System;
using System.Collections.Generic;
using RentaBex.Common.Plugin.Utils;
using RentaBex.CrossPromo.Plugin.Domain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.CrossPromo.Plugin.UI
{
    /// <summary>
    /// Reached from the list or tile popups; _product is kept so Back can return to them.
    /// </summary>
    public class GameDetailsPopup : CrossPromoPopup
    {
        public UIGameDetails uiGameDetails;

        [Serializable]
        public class UIGameDetails
        {
            public TextMeshProUGUI Name;
            public TextMeshProUGUI Description;
            public RectTransform ImagesContent;
            public Image ZoomImage;
        }

        public ImageContainer ImagePrefab;

        private Product _product;
        /// <summary>
        /// Holds only the containers created by the latest Show.
        /// </summary>
        private readonly List<ImageContainer> _images = new List<ImageContainer>();

        public void Show(Product product)
        {
            base.Show();
            _product = product;
            uiGameDetails.Name.text = product.name;
            uiGameDetails.Description.text = product.description;
            uiGameDetails.ZoomImage.gameObject.SetActive(false);

            // Earlier containers are hidden and flagged CanDestroyAfterClosing rather than
            // destroyed here, then dropped from the list.
            foreach (ImageContainer image in _images)
            {
                image.CanDestroyAfterClosing = true;
                image.gameObject.SetActive(false);
            }
            _images.Clear();

            // One container is made per URL, in the order of product.images; an empty list shows
            // no pictures.
            foreach (string url in product.images)
            {
                ImageContainer container = Instantiate(ImagePrefab, uiGameDetails.ImagesContent);
                container.CanDestroyAfterClosing = false;
                container.Init(this);
                _images.Add(container);
                // The download runs on this popup; when it finishes it hides the loading indicator
                // and shows the picture only on success.
                StartCoroutine(TextureLoader.LoadTexture(url, container.ui.Image, (success, bytes) =>
                {
                    container.HideLoading();
                    container.ui.Image.gameObject.SetActive(success);
                }));
            }
        }

        public void Zoom(ImageContainer container)
        {
            // Copies whatever sprite the container has at that moment; until its download
            // succeeds, that is the prefab's sprite.
            uiGameDetails.ZoomImage.sprite = container.ui.Image.sprite;
            uiGameDetails.ZoomImage.gameObject.SetActive(true);
        }

        public void OnZoomClicked()
        {
            uiGameDetails.ZoomImage.gameObject.SetActive(false);
        }

        public void OnBackButtonClicked()
        {
            // Only this popup is hidden; the background stays, since the previous popup is shown
            // again with the same product.
            Hide();
            _crossPromoView.ShowPreviousPopup(_product);
        }

        public void OnCloseButtonClicked()
        {
            // "click_close" is the navigation action that Close reports to analytics.
            Close("click_close");
        }
    }
}
