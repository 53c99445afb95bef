/*
 * Shows a grid of promoted games filtered by category. Tab handlers store the chosen filter and
 * call Refresh, which asks the logic for that filter's products. The logic answers through
 * ReceivingGroupProductEvent, whose handler lays out the tiles. Both that event and the parent
 * DeviceScaler's orientation change are subscribed in OnEnable and released in OnDisable, so a
 * rotation re-requests and re-lays the grid. Tile objects are pooled in _tilesUI and reused from
 * one layout to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.Domain.Data;
using RentaBex.CrossPromo.Plugin.Utils;
using TorsaNix.Foundation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class MoreGamesPopup : CrossPromoPopup
    {
        #region UI components
        [Header("User Interface (\"MoreGamesPopup\")")]
        public UIMoreGamesPopup uiMoreGamesPopup;
        
        [Serializable]
        public class UIMoreGamesPopup
        {
            public TextMeshProUGUI HeaderText;
            public RectTransform Content;
            public TabToggleTMP TabToggleNew;
            public RectTransform RectTransform;
        }

        public TileContainer TilePrefab;
        #endregion // UI components

        #region Fields
        public bool ActiveTabletMode = true;

        public int SpacingX = 10;
        public int SpacingY = 10;

        public int TileWidth = 200;
        public int TileHeight = 200;

        /// <summary>
        /// Pool of tiles. Inactive entries are reused before new ones are instantiated, and nothing
        /// here ever destroys them.
        /// </summary>
        private List<TileContainer> _tilesUI = new List<TileContainer>();
        /// <summary>
        /// Stays None until a filter tab takes effect, and Show checks it to decide whether to
        /// select the default tab.
        /// </summary>
        private MoreGamesFilters _currentFilter = MoreGamesFilters.None;
        #endregion //Fields




        #region Unity Methods
        protected virtual void OnEnable()
        {
            this._crossPromoView.CrossPromoLogic.ReceivingGroupProductEvent += CrossPromoLogic_ReceivingGroupProductEvent;
			// A DeviceScaler must exist on this object or one of its ancestors, because the result
			// is used without a null check.
			var scaler = GetComponentInParent<DeviceScaler>();
			scaler.DeviceOrientationChangedEvent += Refresh;
        }

		protected virtual void OnDisable()
        {
            // Must mirror OnEnable exactly, or a disabled popup would keep receiving products and
            // orientation changes.
            this._crossPromoView.CrossPromoLogic.ReceivingGroupProductEvent -= CrossPromoLogic_ReceivingGroupProductEvent;
			var scaler = GetComponentInParent<DeviceScaler>();
			scaler.DeviceOrientationChangedEvent -= Refresh;
        }
        #endregion    


        #region Public Methods
        public override void Show()
        {
            base.Show();
            // Only on first use: once a filter is set, reopening keeps the last chosen tab.
            if (this._currentFilter == MoreGamesFilters.None && this.uiMoreGamesPopup.TabToggleNew != null)
            {
                this.uiMoreGamesPopup.TabToggleNew.isOn = true;
            }
        }

		protected virtual void Refresh()
        {
            if (this.gameObject.activeInHierarchy)
            {
			    this._crossPromoView.CrossPromoLogic.MoreGameRequest(this._currentFilter);
            }
        }

        public void RefreshSkin(CrossPromoSkin skin)
        {
            uiMoreGamesPopup.HeaderText.fontSize = skin.PopupHeaderText.FontSize;
        }
        #endregion


        #region Events
        protected void CrossPromoLogic_ReceivingGroupProductEvent(GroupProduct groupProduct)
        {
            // Results that arrive while the popup is inactive are dropped, matching the guard in
            // Refresh.
            if( this.gameObject.activeInHierarchy )
            {
                this.ShowGroupOfProducts(groupProduct); 
            }
        }
        #endregion


        #region Group Of Products Methods
        /// <summary>
        /// Lays products out by first-fit packing on an occupancy grid. Each product takes the
        /// first free position, scanning rows top to bottom and columns left to right, where its
        /// tile.width by tile.height block stays inside the grid and overlaps no occupied cell.
        /// </summary>
        void ShowGroupOfProducts(GroupProduct groupProduct)
        { 
            // Scroll position and height are reset, and every pooled tile is hidden so it becomes
            // free for reuse.
            this.uiMoreGamesPopup.Content.localPosition = Vector3.zero;
            this.uiMoreGamesPopup.Content.sizeDelta = new Vector2(0, 0);
			
            this._tilesUI.ForEach(t => t.gameObject.SetActive(false));

            // Outside tablet mode the grid always has 3 columns.
            var maxNumberCells = ActiveTabletMode ? this._crossPromoView.NbColumns : 3;


            // Square tiles fill the content width after the gaps are subtracted. For example,
            // width 640 with 3 columns and SpacingX 10 gives (640 - 20) / 3 = 206.67, truncated to
            // 206.
            this.TileWidth = (int) ((this.uiMoreGamesPopup.Content.rect.width - (maxNumberCells - 1) * this.SpacingX) / maxNumberCells);
            this.TileHeight = this.TileWidth;


            int nbMaxColumns = maxNumberCells;
            // The grid is capped at 100 rows, and a product that fits nowhere is skipped without a
            // tile.
            int nbMaxRows = 100;
            var mapItem = new bool[nbMaxColumns,nbMaxRows];

            foreach (var item in groupProduct.products)
            {
                var found = false;
                int column = 0;
                int row = 0;
                // Both loops increment once more after a fit is found, so row and column end one
                // past the match.
                for (row = 0; !found && row < nbMaxRows; row++)
                {
                    for (column = 0; !found && column < nbMaxColumns; column++)
                    {
                        var fit = true;
                        for (var x = 0; fit && x < item.tile.width; x++)
                        {
                            for (var y = 0; fit && y < item.tile.height; y++)
                            {
                                if (column + x > nbMaxColumns - 1 || row + y > nbMaxRows - 1 || mapItem[column + x, row + y])
                                {
                                    fit = false;
                                }
                            }
                        }
                        if (fit)
                        {
                            found = true;
                        }
                    }
                }
                if (found)
                {
                    // Example: a fit at row 0, column 1 leaves column 2 and row 1, and the
                    // subtraction restores (1, 0).
                    column -= 1;
                    row -= 1;
                    for (var x = 0; x < item.tile.width; x++)
                    {
                        for (var y = 0; y < item.tile.height; y++)
                        {
                            mapItem[column + x, row + y] = true;
                        }
                    }
                    // Reuses the first hidden tile, or instantiates one under Content and adds it
                    // to the pool.
                    var tile = _tilesUI.Find((t) => !t.gameObject.activeSelf);
                    if (tile == null)
                    {
                        tile = Instantiate(TilePrefab);
                        tile.transform.SetParent(this.uiMoreGamesPopup.Content);
                        _tilesUI.Add(tile);
                    }
                    var rect = tile.Init(item, column, row, TileWidth, TileHeight, SpacingX, SpacingY);
                    // Content height grows to the bottom of the lowest tile plus a 10-unit margin,
                    // and never shrinks within one layout.
                    this.uiMoreGamesPopup.Content.sizeDelta = new Vector2(0, Math.Max(rect.y + rect.height + 10, this.uiMoreGamesPopup.Content.sizeDelta.y));
                }
            }
        }

        #endregion


        #region TabToggle Methods
        public void ShowFeatured(bool isOn)
        {
            // Toggle callbacks fire for the tab turning off as well as the one turning on, and
            // only the one turning on acts.
            if (!isOn)
            {
                return;
            }
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.cross_promo, AmplitudeScreen.not_applicable, AmplitudeScreenFamilly.cross_promo, AmplitudeNavAction.crosspromo_filter_featured, AmplitudeOtherAction.not_applicable);

            // The analytics current screen changes only when the filter actually changes to
            // Featured.
            if (this._currentFilter != MoreGamesFilters.Featured)
            {
                CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(this.PopupName, "click_filter_featured");
                this._currentFilter = MoreGamesFilters.Featured;
            }
            this.Refresh();
        }

        public void ShowGamer(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            // The Amplitude event fires on every activation, but the analytics current screen
            // changes only when the filter actually changes.
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.cross_promo, AmplitudeScreen.not_applicable, AmplitudeScreenFamilly.cross_promo, AmplitudeNavAction.crosspromo_filter_gamer, AmplitudeOtherAction.not_applicable);

            if (this._currentFilter != MoreGamesFilters.Gamer)
            {
                CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(this.PopupName, "click_filter_gamer");
                this._currentFilter = MoreGamesFilters.Gamer;
            }
            this.Refresh();
        }

        public void ShowFamily(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.cross_promo, AmplitudeScreen.not_applicable, AmplitudeScreenFamilly.cross_promo, AmplitudeNavAction.crosspromo_filter_family, AmplitudeOtherAction.not_applicable);

            if (this._currentFilter != MoreGamesFilters.Family)
            {
                CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(this.PopupName, "click_filter_family");
                this._currentFilter = MoreGamesFilters.Family;
            }
            this.Refresh();
        }

        public void ShowBoard(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.cross_promo, AmplitudeScreen.not_applicable, AmplitudeScreenFamilly.cross_promo, AmplitudeNavAction.crosspromo_filter_board, AmplitudeOtherAction.not_applicable);

            if (this._currentFilter != MoreGamesFilters.Board)
            {
                CoreApplication.Instance.AnalyticsManager.SetCurrentScreen(this.PopupName, "click_filter_board");
                this._currentFilter = MoreGamesFilters.Board;
            }
            this.Refresh();
        }
        #endregion


        #region Button Events
        /// <summary>
        /// Logs an Amplitude close action, then closes with reason "click_close", the same reason
        /// the interstitial's skip button uses.
        /// </summary>
        public void OnCloseButtonClicked()
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.cross_promo, AmplitudeScreenFamilly.cross_promo, AmplitudeScreen.not_applicable, AmplitudeNavAction.close, AmplitudeOtherAction.not_applicable);
            this.Close("click_close");
        }
        #endregion
    }
}
