/*
 * Base of the pieces shown inside a game-details popup: keeps the popup and a loading indicator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class Container : MonoBehaviour
    {
        public UIContainer uiContainer;

        [Serializable]
        public class UIContainer
        {
            public Image Loading;
        }

        protected GameDetailsPopup _popup;

        public virtual void Init(GameDetailsPopup popup)
        {
            _popup = popup;
        }

        protected virtual void OnDisable()
        {
        }
    }
}
