/*
 * Horizontal banner of one product: Init shows the product's banner picture, a click opens the
 * product's details, Hide takes the banner away.
 */
using RentaBex.Common.Plugin.Utils;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.View;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Plugins.RentaBex.CrossPromo.Code.UI
{
    public class Banner : MonoBehaviour
    {
        public Image Image;

        private Product _product;
        private CrossPromoView _view;

        public void Init(Product product, CrossPromoView view)
        {
            _product = product;
            _view = view;
            gameObject.SetActive(true);
            StartCoroutine(TextureLoader.LoadTexture(product.banner_url, Image, null));
        }

        public bool IsVisible()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnClicked()
        {
            _view.ShowGameDetailsPopup(_product, "click_banner");
        }
    }
}
