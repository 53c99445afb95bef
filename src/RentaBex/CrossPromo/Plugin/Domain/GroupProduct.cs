/*
 * Holds a list of products, which starts empty, together with a MoreGamesFilters value.
 */
using System.Collections.Generic;

namespace RentaBex.CrossPromo.Plugin.Domain
{
	public class GroupProduct
	{		
		public MoreGamesFilters Filters;	

		public List<Product> products;

		public GroupProduct() {
			this.products = new List<Product>();
		}
	}
}
