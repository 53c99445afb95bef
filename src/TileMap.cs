/*
 * Asset data for tile objects: a game version, an asset bundle name, a list of 3D tile objects,
 * and TileDefinition pairs that link a 3D object with a 2D one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TileDefinition
{
    public GameObject m_Tile;
    public GameObject m_Tile2D;
}

public class TileMap : ScriptableObject
{
    public EGameVersion _SelectionGameVersion;

    public string AssetBundleName;
    public List<GameObject> _Tiles; // all tile scene 3D
    public List<TileDefinition> _TilesDef;

}
