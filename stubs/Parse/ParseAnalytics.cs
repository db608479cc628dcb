// Stand-in for the Parse analytics SDK: there is no Parse server here, so each event is logged with its
// values and a finished task is returned.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse {
	public static class ParseAnalytics {
		public static Task TrackAppOpenedAsync() {
			Debug.Log("ParseAnalytics: AppOpened");
			return Task.CompletedTask;
		}

		public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions = null) {
			string values = "";
			if (dimensions != null) {
				foreach (KeyValuePair<string, string> pair in dimensions) {
					values += " " + pair.Key + "=" + pair.Value;
				}
			}
			Debug.Log("ParseAnalytics: " + name + values);
			return Task.CompletedTask;
		}
	}
}
