/*
 * Shows a full-screen achievement banner: its text key, its image and a colour applied to each
 * flag image.
 */
using UnityEngine;
using allalor.screenmanager;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AchievementUnlockedScreen : WinnerScreen
{
	public AutoLocalizationTMP AchievementUnloked;
	public List<Image> FlagImages;
	public Image AchievementImage;

    /// <summary>
    /// The empty override means that calling Initialize on the WinnerScreen type does nothing here.
    /// </summary>
    public override void Initialize(List<CarcPlayer> aWinners)
    {
    }

    public void Initialize(string aId, Sprite aImage, Color aColor)
    {
        AchievementUnloked.SetNewKey(aId);
        AchievementImage.sprite = aImage;
        foreach (Image lImage in FlagImages)
        {
            lImage.color = aColor;
        }
    }
}
