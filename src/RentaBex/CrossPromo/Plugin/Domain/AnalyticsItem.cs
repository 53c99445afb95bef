/*
 * Holds an analytics event as a header dictionary that subclasses fill with their own keys and
 * that MiniJSON serializes.
 */
using System.Collections.Generic;

namespace RentaBex.CrossPromo.Plugin.Domain
{
	public class AnalyticsItem
	{
		public AnalyticsItem(Dictionary<string, object> headers)
		{
			// Copies the caller's headers, so later session changes don't alter this event and
			// this event's keys don't leak back.
			this.Headers = new Dictionary<string, object> ((IDictionary<string, object>)headers);
		}

		public Dictionary<string, object> Headers {
			get;
			protected set;
		}

		public string MetricName {
			get {
				return this.Headers["metric_name"] as string;
			}

			protected set {
				this.Headers ["metric_name"] = value;
			}
		}	

		public override string ToString() {
			return MiniJSON.Json.Serialize (this.Headers);
		}

		public virtual Dictionary<string, object>  ToDictionary() {
			Dictionary<string, object> newDictionary = new Dictionary<string, object>((IDictionary<string, object>)this.Headers);
			return newDictionary;
		}
	}
}
