/*
 * Coroutine that downloads an image and shows it in a UI Image, then reports success and the bytes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.Common.Plugin.Utils
{
    public static class TextureLoader
    {
        /// <summary>
        /// Must be run through StartCoroutine; image and callback may each be null.
        /// </summary>
        public static IEnumerator LoadTexture(string url, Image image, Action<bool, byte[]> callback)
        {
            WWW request = new WWW(url);
            yield return request;

            // On a download error the image is left as it was and the callback gets false and no
            // bytes.
            if (!string.IsNullOrEmpty(request.error))
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                yield break;
            }

            Texture2D texture = request.texture;
            if (image != null)
            {
                // The sprite covers the whole texture with its pivot at the centre.
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            if (callback != null)
            {
                callback(true, request.bytes);
            }
        }
    }
}
