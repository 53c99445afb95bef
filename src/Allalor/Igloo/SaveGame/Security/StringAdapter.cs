/*
 * Struct holding one string that converts implicitly from a string, or from a Unity TextAsset
 * through its ToString, and converts back to string.
 */
using UnityEngine;

namespace Allalor.Igloo.SaveGame.Security {
	public struct StringAdapter {
		private string m_Value;

		public static implicit operator StringAdapter(string aValue) {
			StringAdapter lInstance;
			lInstance.m_Value = aValue;
			return lInstance;
		}
		public static implicit operator StringAdapter(TextAsset aValue) {
			StringAdapter lInstance;
			lInstance.m_Value = aValue.ToString();
			return lInstance;
		}
		public static implicit operator string(StringAdapter aValue) {
			return aValue.m_Value;
		}
	}
}
