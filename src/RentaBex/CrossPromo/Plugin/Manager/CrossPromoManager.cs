/*
 * Keeps the first enabled manager as the static Instance and builds its REST client once; any
 * later manager leaves Instance and its own RestAPI unchanged.
 */
using UnityEngine;
using RentaBex.Common.Plugin.Domain.Data;

namespace RentaBex.CrossPromo.Plugin.Manager
{
	[RequireComponent(typeof(RentaBex.CrossPromo.Plugin.View.CrossPromoView))]
	public class CrossPromoManager : MonoBehaviour {

		public static CrossPromoManager Instance;

		public Common.Plugin.Network.RestAPI RestAPI;

		public NetworkParameters NetworkParameters;


	    void OnEnable()
		{
			if (Instance == null)
			{
				Instance = this;
				// Built from NetworkParameters as it stands at this first enable.
				RestAPI = new Common.Plugin.Network.RestAPI(NetworkParameters);
			}
		}
	
		void OnApplicationQuit()
		{

		}
	}
}
