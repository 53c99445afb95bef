/*
 * A serializable record naming an award and the URL of its image.
 */
using System;

namespace RentaBex.CrossPromo.Plugin.Domain
{
	[Serializable]
	public class Award
	{
		public string name;
		public string image_url;
	}
}
