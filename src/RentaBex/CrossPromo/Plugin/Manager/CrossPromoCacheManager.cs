/*
 * Keeps the showcase products received this session. The Load coroutines hand a cached result back
 * through the REST client's events; otherwise they request it, provided the client has tokens.
 */
using System.Collections;
using System.Collections.Generic;
using RentaBex.Common.Plugin.Network;
using RentaBex.CrossPromo.Plugin.Domain;

namespace RentaBex.CrossPromo.Plugin.Manager
{
    public static class CrossPromoCacheManager
    {
        private static Product _banner;
        private static readonly Dictionary<MoreGamesFilters, GroupProduct> _groupProducts = new Dictionary<MoreGamesFilters, GroupProduct>();

        public static IEnumerator LoadBanner(RestAPI restAPI, AuthenticationTokens tokens)
        {
            if (_banner != null)
            {
                restAPI.RaiseReceivingProductEvent(_banner);
            }
            else if (tokens != null)
            {
                restAPI.BannerRequest(tokens.access_token);
            }
            yield break;
        }

        public static IEnumerator LoadMoreGame(RestAPI restAPI, AuthenticationTokens tokens, int nbColumns, MoreGamesFilters filters)
        {
            GroupProduct cached;
            if (_groupProducts.TryGetValue(filters, out cached))
            {
                restAPI.RaiseReceivingGroupProductEvent(cached);
            }
            else if (tokens != null)
            {
                restAPI.MoreGameRequest(tokens.access_token, filters, nbColumns);
            }
            yield break;
        }

        public static IEnumerator LoadInterstitial(RestAPI restAPI, AuthenticationTokens tokens, int nbColumns)
        {
            if (tokens != null)
            {
                restAPI.InterstitialRequest(tokens.access_token, nbColumns);
            }
            yield break;
        }

        public static void SaveBannerInCache(Product product)
        {
            _banner = product;
        }

        /// <summary>
        /// Lists with the None filter are not kept: interstitials come back with it too, so the
        /// cache could not tell them from a more-games list.
        /// </summary>
        public static void SaveGroupProductInCache(GroupProduct groupProduct)
        {
            if (groupProduct.Filters != MoreGamesFilters.None)
            {
                _groupProducts[groupProduct.Filters] = groupProduct;
            }
        }
    }
}
