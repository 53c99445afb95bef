/*
 * A serializable text style that bundles a TextMesh Pro font, a size and a vertex gradient.
 */
using System;
using TMPro;
using UnityEngine;

namespace RentaBex.CrossPromo.Plugin.Domain.Data
{
    [Serializable]
    public class TextSkin
    {
        public TMP_FontAsset Font;
        public int FontSize;
        public VertexGradient Gradient;
    }
}
