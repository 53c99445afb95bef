/*
 * A serializable product record with snake_case fields and media lists. Its status string is
 * mapped to a ProductStatus value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RentaBex.CrossPromo.Plugin.Domain
{
	[Serializable]
	public class Product
	{
		public int id;
		public string name;
		public string description;

		public string icon_url;
		public string banner_url;
		public Tile tile;

        public List<string> images;
		public List<string> videos;
		public List<Award> awards;

		//for sub groups		
		public string shop_digital_url = string.Empty;
		public string shop_physical_url = string.Empty;

		public string status;

		/// <summary>
		/// The lists start empty rather than null, so code looping over a freshly built product
		/// needs no null checks.
		/// </summary>
		public Product() {
            this.images = new List<string> ();
			this.videos = new List<string> ();
			this.awards = new List<Award> ();
		}

		/// <summary>
		/// Only "soon" and "published" are recognised. Any other value, null included, logs a
		/// warning and falls back to Published.
		/// </summary>
		public ProductStatus GetStatus() {
			if (this.status == "soon") {
				return ProductStatus.ComingSoon;
			}

			if (this.status == "published") {
				return ProductStatus.Published;
			}

			Debug.LogWarningFormat("Product status : {0} unknown for {1}",this.status,this.name);
			return ProductStatus.Published;
		}
	}

	[Serializable]
	public class Tile {
		public string image_url;
		public int width;
		public int height;
	}
}
