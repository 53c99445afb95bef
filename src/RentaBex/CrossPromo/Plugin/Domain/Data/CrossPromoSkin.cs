/*
 * Look of the cross-promotion popups, kept as an asset.
 */
using UnityEngine;

namespace RentaBex.CrossPromo.Plugin.Domain.Data
{
    [CreateAssetMenu(fileName = "CrossPromoSkin", menuName = "CrossPromoSkin")]
    public class CrossPromoSkin : ScriptableObject
    {
        public TextSkin PopupHeaderText;
    }
}
