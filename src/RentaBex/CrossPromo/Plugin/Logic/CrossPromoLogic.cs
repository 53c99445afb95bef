/*
 * Connects to the REST service and turns its callbacks into connection state and public events.
 * Init subscribes to the RestAPI events and starts connecting. A success callback marks the state
 * Connected and stores the tokens. The banner, more-games and interstitial requests then pass
 * those tokens to CrossPromoCacheManager coroutines, which run on CoreApplication. Received
 * products are written to the cache before listeners are told, and Dispose removes the
 * subscriptions that Init added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.View;
using RentaBex.CrossPromo.Plugin.Manager;
using RentaBex.Common.Plugin.Utils;
using UnityEngine;
using TorsaNix.Foundation;
using RentaBex.Common.Plugin.Network;

namespace RentaBex.CrossPromo.Plugin.Logic
{
	public class CrossPromoLogic : IDisposable
	{
        public enum RestAPIConnectionStatus
        {
            NotConnected,
            WaitingConnection,
            Connected
        }

        /// <summary>
        /// Within this class it becomes WaitingConnection on Connect, Connected on the success
        /// callback and NotConnected on Disconnect.
        /// </summary>
        public RestAPIConnectionStatus ConnectionStatus;
        
		RestAPI _restAPI;
		CrossPromoView _crossPromoView;

        AuthenticationTokens _authenticationTokens;
     
        public event Action ConnectedEvent;
        public event Action DisconnectedEvent;

		public event Action<Product> ReceivingProductEvent;
        private event Action<GroupProduct> _receivingGroupProductEvent;
        public event Action<GroupProduct> ReceivingGroupProductEvent
        {
			add{
				_receivingGroupProductEvent += value;
			}
			remove{
				_receivingGroupProductEvent -= value;
			}
        }

		public CrossPromoLogic(RestAPI restAPI, CrossPromoView view)
		{
			_restAPI = restAPI;
			_crossPromoView = view;
		}
       
		public void Init()
		{
			_restAPI.ConnectionSuccessEvent += RestAPI_ConnectionSuccessEvent;
			_restAPI.ReceivingProductEvent += RestAPI_ReceivingProductEvent;
			_restAPI.ReceivingGroupProductEvent += RestAPI_ReceivingGroupProductEvent;
            ToggleConnection();
		}

        /// <summary>
        /// Both NotConnected and WaitingConnection call Connect, so toggling while a connection is
        /// pending sends another connect request instead of cancelling.
        /// </summary>
        public void ToggleConnection()
        {
            switch (this.ConnectionStatus)
            {
                case RestAPIConnectionStatus.NotConnected:
                case RestAPIConnectionStatus.WaitingConnection:
                    Connect();
                    break;
                case RestAPIConnectionStatus.Connected:
                    Disconnect();
                    break;

            }
        }

        public void Connect()   
        {
			this.ConnectionStatus = RestAPIConnectionStatus.WaitingConnection;
            _restAPI.Connect();
        }

		/// <summary>
		/// Only local state is reset and listeners told. Nothing here asks RestAPI to close, and a
		/// later success callback would mark the state Connected again.
		/// </summary>
		public void Disconnect()
		{
			this.ConnectionStatus = RestAPIConnectionStatus.NotConnected;		    
		    _authenticationTokens = null;           
           
            if (DisconnectedEvent != null)
                DisconnectedEvent();

		}
                   
        public void SetAuthenticationToken(AuthenticationTokens authenticationTokens)
        {
            _authenticationTokens = authenticationTokens;
        }

        private void StartCoroutine(IEnumerator coroutine)
        {
			CoreApplication.Instance.StartCoroutine (coroutine);
        }

		/// <summary>
		/// Passes the tokens held at call time. These are null before the first success callback
		/// and after Disconnect.
		/// </summary>
		public void BannerRequest()
		{
		  StartCoroutine(CrossPromoCacheManager.LoadBanner(_restAPI, _authenticationTokens));
		}

		public void MoreGameRequest(MoreGamesFilters moreGamefilters)
		{		    
            // Reads the view's NbColumns at call time, so the request follows the current layout
            // along with the given filters.
            StartCoroutine(CrossPromoCacheManager.LoadMoreGame(_restAPI, _authenticationTokens, _crossPromoView.NbColumns, moreGamefilters));
		}

		public void InterstitialRequest ()
		{			 
           StartCoroutine(CrossPromoCacheManager.LoadInterstitial(_restAPI, _authenticationTokens, _crossPromoView.NbColumns));
		}
    
        private void RestAPI_ConnectionSuccessEvent(AuthenticationTokens authenticationTokens)
        {
            ConnectionStatus = RestAPIConnectionStatus.Connected;
            _authenticationTokens = authenticationTokens;
            if (ConnectedEvent != null)
                ConnectedEvent.Invoke();
        }

		private void RestAPI_ReceivingProductEvent(Product product)
		{             
			// The product is cached first, so listeners reacting to the event already find it in
			// the cache.
			CrossPromoCacheManager.SaveBannerInCache (product); 
			if (ReceivingProductEvent != null)
				ReceivingProductEvent.Invoke(product);
			 
		}     

		private void RestAPI_ReceivingGroupProductEvent(GroupProduct groupProduct)
        {             
			CrossPromoCacheManager.SaveGroupProductInCache(groupProduct); 

            if (_receivingGroupProductEvent != null)
                _receivingGroupProductEvent.Invoke(groupProduct);                      
        }

		/// <summary>
		/// Undoes Init's subscriptions. It raises no event and leaves ConnectionStatus and the
		/// tokens as they are.
		/// </summary>
		public void Dispose ()
		{
            _restAPI.ConnectionSuccessEvent -= RestAPI_ConnectionSuccessEvent;
			_restAPI.ReceivingProductEvent -= RestAPI_ReceivingProductEvent;
			_restAPI.ReceivingGroupProductEvent -= RestAPI_ReceivingGroupProductEvent;

		}
	}
}
