/*
 * One product tile of the more-games grid: placed by cell, sized by the product's tile span, shows
 * the tile picture and opens the product's details when clicked.
 */
using System;
using RentaBex.Common.Plugin.Utils;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.View;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class TileContainer : MonoBehaviour
    {
        public Image Image;

        private Product _product;

        /// <summary>
        /// Places the tile with its top-left corner at the cell (column, row) and returns its area,
        /// y growing downwards from the top of the grid.
        /// </summary>
        public Rect Init(Product product, int column, int row, int cellWidth, int cellHeight, int spacingX, int spacingY)
        {
            _product = product;
            Rect rect = new Rect(column * (cellWidth + spacingX), row * (cellHeight + spacingY),
                product.tile.width * cellWidth + (product.tile.width - 1) * spacingX,
                product.tile.height * cellHeight + (product.tile.height - 1) * spacingY);

            RectTransform rectTransform = (RectTransform)transform;
            rectTransform.anchoredPosition = new Vector2(rect.x, -rect.y);
            rectTransform.sizeDelta = new Vector2(rect.width, rect.height);

            Image.sprite = null;
            StartCoroutine(TextureLoader.LoadTexture(product.tile.image_url, Image, null));
            return rect;
        }

        public void OnClicked()
        {
            GetComponentInParent<CrossPromoView>().ShowGameDetailsPopup(_product, "click_tile");
        }
    }
}
