/*
 * Picks a portrait source for a player and loads it into a UI Image through the shared coroutine
 * runner. If that first load reports failure, it loads the default portrait once. Nothing is
 * loaded when the player or its avatar is null, because the location then stays empty.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using com.zenmerix;


using RentaBex.Common.Plugin.Utils;
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.Common.Plugin.Network;
using RentaBex.Common.Plugin.Manager.Coroutine;

namespace RentaBex.WelviNor.Plugin.Utils
{
    public static class AvatarPortraitLoader
    {
        public static string velsavikAvatarsLocation { get { return Files + "images/avatars/{0}"; } }
        public static string uploadedAvatarsLocation { get { return Files + "avatars/{0}"; } }
        public static string defaultAvatarLocation { get { return Files + "images/avatars/avatar-neutral.jpg"; } }
        private static string Files { get { return MonoSingleton<NordadexManager>.Instance.VelsavikManager.NetworkParameters.WebFilesUrl; } }

        public static void LoadPlayerAvatar(Player player, Image image)
        {
            string avatarLocation = string.Empty;

            // The order is image name into velsavikAvatarsLocation, then a full location, then a
            // positive id into uploadedAvatarsLocation, then the default. Example: with image and
            // location empty and id 42, the upload template is formatted with 42.
            if (player != null && player.avatar != null)
            {
                if (!string.IsNullOrEmpty(player.avatar.image))
                    avatarLocation = string.Format(velsavikAvatarsLocation, player.avatar.image);
                else if (!string.IsNullOrEmpty(player.avatar.location))
                    avatarLocation = player.avatar.location;
                else if (player.avatar.id > 0)
                    avatarLocation = string.Format(uploadedAvatarsLocation, player.avatar.id);
                else
                    avatarLocation = defaultAvatarLocation;
            }

            if(!string.IsNullOrEmpty(avatarLocation))
			    CoroutineManager.StartCoroutine(TextureLoader.LoadTexture(avatarLocation, image, 
				(bool success, byte[] bytes) => 
				{
					if (!success)
					{
						GalterixLogger.Debug("AvatarPortraitLoader", "Falling back on default avatar", null);
						// The fallback passes a null callback, so this code starts no further load
						// if it also fails.
						CoroutineManager.StartCoroutine(TextureLoader.LoadTexture(defaultAvatarLocation, image, null));
					}
				}));
        }
    }
}
