/*
 * Example that assigns term names to a LocalizedString through implicit conversion, reads it back
 * as a string and logs both.
 */
using UnityEngine;

namespace I2.Loc
{
	public class Example_LocalizedString : MonoBehaviour
	{
		public LocalizedString _MyLocalizedString;

		public string _NormalString;
    	/// <summary>
    	/// Shows this string in the inspector with a term selection popup.
    	/// </summary>
    	[TermsPopup]
		public string _StringWithTermPopup;

		void Start()
		{
		   _MyLocalizedString = "Term1";
		   UnityEngine.Debug.Log(_MyLocalizedString);

		   _MyLocalizedString = "Term2";
		   string tmp = _MyLocalizedString;
		   UnityEngine.Debug.Log(tmp);
		}
	}
}
