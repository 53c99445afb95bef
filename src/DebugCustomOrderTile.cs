/*
 * Inspector data for a custom tile order. StartCustomOrder defaults to 1, and Tiles holds the
 * tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DebugCustomOrderTile
{
    public bool UseCustomOrder;

    public bool EndGameAfterCustomOrder;

    // IMPORTANCE ORDER  --> if start is < 1 -» probably BUG
    [Tooltip("if start is < 1 -» probably BUG")]
    public int StartCustomOrder = 1;

    public List<Tile> Tiles;
}
