/*
 * A popup screen whose Close passes the given response straight to BaseScreen's Close.
 */
using Allalor.Firebird.Dispatch;
using UnityEngine;

namespace allalor.screenmanager
{
    public class BasePopup : BaseScreen
    {
		public void Close(EScreenResponse aResponse)
		{
			base.Close(aResponse);
		}
    }
}
