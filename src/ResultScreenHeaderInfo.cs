/*
 * Serializable record pairing a header text key with a region and a sprite.
 */
using UnityEngine;

[System.Serializable]
public class ResultScreenHeaderInfo
{
    public string HeaderTextKey;
    public ERegion RegionType;
    public Sprite SpriteName;
}
