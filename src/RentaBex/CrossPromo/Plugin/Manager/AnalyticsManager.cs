/*
 * Builds screen-display and ad-display analytics events from a shared dictionary of session
 * headers. Awake fills defaults and setters change single headers. Each event copies the headers
 * when it is created, so a later change affects only later events. Screen tracking keeps the
 * current screen, a global counter, a per-context counter and the time of the last change. Every
 * event is logged and then handed to the CoreApplication event queue for AnalyticsEvent listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.Common.Plugin.Utils;
using UnityEngine;
using TorsaNix.Foundation;

namespace RentaBex.CrossPromo.Plugin.Manager
{
	public class AnalyticsManager : MonoBehaviour
	{    
		/// <summary>
		/// Member names are used verbatim as header keys through Enum.GetName, so renaming a member
		/// renames the emitted key.
		/// </summary>
		private enum Headers {
			playfab_id,
			first_party,
			environment,
			time_session,
			time_session_gameplay,
			is_trial,
			screen_resolution
		}

		public enum Environments {dev, test, prod}
		public enum FirstParties {Steam, AppStore, GooglePlay, Nordadex}
        const string _debugModuleName = "AnalyticsManager";

		private string _context;
        public string Context {
			set {
				this._context= value;
				// Assigning a context, even the same one or null, restarts its counter. With
				// Context "shop", the next three screens get screen_count_context 1, 2 and 3 while
				// screen_count keeps climbing.
				this._screenCountContext = 1;
			}

			get {
				return this._context;
			}
		}

		public event Action<AnalyticsItem> AnalyticsEvent;
		private Dictionary<string, object> _headersDic = new Dictionary<string, object>();	

		/// <summary>
		/// OnEnable overwrites this with the current unscaled time, so the first screen's time
		/// covers the span since enabling.
		/// </summary>
		private float _elapsedTime = float.MinValue;		
        private string _screen = "not_applicable";
		private uint _screenCount = 1;
		private uint _screenCountContext = 1;

		private void Awake()
        {
			RuntimePlatform platform = Application.platform;

			// Editors report dev and every player build reports test. prod is set only through
			// SetEnvironnement.
			if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor) {
				this.SetEnvironnement (Environments.dev);
			} else {				
				this.SetEnvironnement (Environments.test);
			}

			if (platform == RuntimePlatform.IPhonePlayer) {
				this.SetFirstParty (FirstParties.AppStore);
			} else if (platform == RuntimePlatform.Android) {
				this.SetFirstParty (FirstParties.GooglePlay);
			} else {
				this.SetFirstParty (FirstParties.Steam);
			}
			this.SetIsTrial (false);
			this.SetScreenResolution (Screen.currentResolution.width, Screen.currentResolution.height);	
		}

		void OnEnable()
        {
			// Re-enabling restarts the timer, so time spent disabled is not counted toward the
			// previous screen.
			this._elapsedTime = Time.unscaledTime;
		}

		private string GetHeaderName(Headers header) {
			return Enum.GetName(typeof(Headers), header);
		}

		public void SetPlayfabId(string id)
        {
			this._headersDic[this.GetHeaderName(Headers.playfab_id)] = id;
		}

		public void SetFirstParty(FirstParties firstParty  )
        {
			this._headersDic[this.GetHeaderName(Headers.first_party)] = firstParty;
		}

        public void SetEnvironnement(Environments env)
        {
			this._headersDic[this.GetHeaderName(Headers.environment)] = env;
		}

		public void SetTimeSession( float timeSession )
        {
			// Rounded to three decimals, so 12.34567 becomes 12.346.
			this._headersDic[this.GetHeaderName(Headers.time_session)] = (float)Math.Round(timeSession, 3);
		}

		public void SetTimeSessionGameplay( float timeSessionGameplay )
        {
			this._headersDic[this.GetHeaderName(Headers.time_session_gameplay)] = (float)Math.Round(timeSessionGameplay, 3);
		}

		public void SetIsTrial(bool isTrial)
        {
			this._headersDic[this.GetHeaderName(Headers.is_trial)] = isTrial;
        }

		public void SetScreenResolution(int w, int h)
        {
			// Stored as a "WxH" string, so 1920 and 1080 give "1920x1080".
			this._headersDic[this.GetHeaderName(Headers.screen_resolution)] = string.Format("{0}x{1}",w,h);
		}

        /// <summary>
        /// Reuses the current screen as the new one, so previous and current match and the event
        /// records an action taken within that screen.
        /// </summary>
        public void NavigateOnScreen(string navigationAction, Product product)
        {           
			SetCurrentScreen (this._screen, navigationAction, product);            
        }

		public void SetCurrentScreen(string currentScreen, string navigationAction, Product product = null)
		{ 
			AnalyticsScreenDisplayItem item = new AnalyticsScreenDisplayItem (this._headersDic);
			item.ScreenPrevious = this._screen;
			this._screen  = currentScreen;
			item.ScreenCurrent = currentScreen;
			item.ScreenPreviousNavAction = navigationAction;
			// Post-increment, so the first event carries 1 and the next carries 2.
			item.ScreenCount = this._screenCount++;
			item.Product = product;

			if (this.Context != null) {
				item.Context = this.Context;
				item.ScreenCountContext = this._screenCountContext++;
			}
			// Seconds since the last screen change or enable. A last change at 10.0 with now at
			// 12.3456 gives 2.346, and the mark then moves to now.
			item.TimeScreenPreviousSec = (float)Math.Round(Time.unscaledTime - this._elapsedTime, 3);
			this._elapsedTime = Time.unscaledTime;

			GalterixLogger.Debug (_debugModuleName, item.MetricName +" Event", new Hashtable(item.ToDictionary ()));
         	this.QueueEvent (item);         
        }

		public void TrackAdDisplay(AnalyticsAdDisplayItem.AdTypes adType, bool isSkippable, bool isSkipped, float duration)
        {			
			AnalyticsAdDisplayItem item = new AnalyticsAdDisplayItem (this._headersDic);
			item.AdType = adType;
			item.IsSkippable = isSkippable;
			item.IsSkipped = isSkipped;
			item.Time = duration;
		
			GalterixLogger.Debug (_debugModuleName, item.MetricName +" Event", new Hashtable(item.ToDictionary ()));

            QueueEvent(item);        
		}
			
		/// <summary>
		/// With no subscriber the event is dropped, although the screen counters and timer have
		/// already advanced.
		/// </summary>
		private void QueueEvent( AnalyticsItem item)
		{
			if (AnalyticsEvent != null) {
				CoreApplication.Instance.EventManager.QueueEvent (AnalyticsEvent, item);
			}         
		}
	}
}
