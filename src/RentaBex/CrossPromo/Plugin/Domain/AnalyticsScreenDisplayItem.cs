/*
 * Models a screen-navigation event. The screen fields live in the copied headers, while product
 * and context are held apart and merged only into the ToDictionary output, so ToString leaves them
 * out.
 */
using System.Collections.Generic;

namespace RentaBex.CrossPromo.Plugin.Domain
{
	public class AnalyticsScreenDisplayItem : AnalyticsItem
	{
		public AnalyticsScreenDisplayItem (Dictionary<string, object> headers)  : base (headers)
		{
			MetricName = "screen_display";
			// Gives screen_current a default so the key exists even when no screen is assigned.
			ScreenCurrent = "not_applicable";	
		}

		public string ScreenPrevious {
			get {
				return this.Headers["screen_previous"] as string;
			}

			set{
				this.Headers ["screen_previous"] = value;
			}
		}

		public string ScreenCurrent {
			get {
				return this.Headers["screen_current"] as string;
			}

			set{
				this.Headers ["screen_current"] = value;
			}
		}
			
		public uint ScreenCount {
			get {
				// The stored value must be a boxed uint, because unboxing any other numeric type
				// throws.
				return (uint)this.Headers["screen_count"];
			}

			set{
				this.Headers ["screen_count"] = value;
			}
		}

		public string ScreenPreviousNavAction {
			get {
				return this.Headers["screen_previous_nav_action"] as string;
			}

			set{
				this.Headers ["screen_previous_nav_action"] = value;
			}
		}

		public float TimeScreenPreviousSec {
			get {
				return (float)this.Headers["time_screen_previous_sec"];
			}

			set{
				this.Headers ["time_screen_previous_sec"] = value;
			}
		}

		public Product Product{ set; get; }
		public string Context{ set; get; }
		public uint ScreenCountContext{ set; get; }
			
		public override Dictionary<string, object> ToDictionary() {			
			Dictionary<string, object> newDictionary = new Dictionary<string, object> ((IDictionary<string, object>)this.Headers);
			if( Product != null) {
				newDictionary.Add ("product_name", Product.name);
			}

			// Context and its counter are added together. With no context neither key appears, and
			// a context with an unset counter emits 0.
			if( Context != null) {
				newDictionary.Add ("context", Context);
				newDictionary.Add ("screen_count_context", ScreenCountContext);
			}
			return newDictionary;				
		}		
	}
}
