/*
 * Models an ad-display analytics event. Its properties read and write keys in the inherited header
 * dictionary, so setting a property at once changes what ToDictionary and ToString emit.
 */
using System.Collections.Generic;

namespace RentaBex.CrossPromo.Plugin.Domain
{
	public class AnalyticsAdDisplayItem : AnalyticsItem
	{
		public enum AdTypes {
			Banner,
			Interstitial,
			Video
		}
            
		public AnalyticsAdDisplayItem (Dictionary<string, object> headers) : base (headers)
		{
			MetricName = "ad_display";
		}

		AdTypes _adType;
		public AdTypes AdType {
			get {
				return _adType;
			}

			set {
				_adType = value;
				// The header holds the lowercase enum name, so Interstitial is stored as
				// "interstitial".
				this.Headers ["ad_type"] = GetTypeName();
			}
		}

		public bool IsSkippable {
			get {
				// This getter casts straight from the headers, so it throws until the setter has
				// stored a value.
				return (bool)this.Headers["is_skippable"];
			}

			set{
				this.Headers ["is_skippable"] = value;
			}
		}

		public bool IsSkipped {
			get {
				return (bool)this.Headers["is_skipped"];
			}

			set{
				this.Headers ["is_skipped"] = value;
			}
		}

		public float Time {
			get {
				return (float)this.Headers["time_sec"];
			}

			set {
				this.Headers ["time_sec"] = value;
			}
		}
			
		string GetTypeName ()
		{
			return System.Enum.GetName(typeof(AdTypes), this.AdType).ToLower ();
		}

		public override Dictionary<string, object> ToDictionary ()
		{
			Dictionary<string, object> newDictionary = new Dictionary<string, object>((IDictionary<string, object>)this.Headers);
			return newDictionary;
		}
	}
}
