/*
 * Popup that shows a single text message: Show(string) opens it through the base popup and then
 * puts the given text into the Message label.
 */
using System;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.Domain.Data;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class MessagePopup : CrossPromoPopup
    {
        #region UI components

        public UIMessage uiMessage;

        [System.Serializable]
        public class UIMessage
        {
            public Image BackgroundZoomContainer;
            public TextMeshProUGUI Message;
        }
        #endregion // UI components




        #region Methods
        public void Show(string message)
        {
            base.Show();
            uiMessage.Message.text = message;
        }

        #endregion
    }
}
