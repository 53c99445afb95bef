/*
 * Vectors for piece orientation in bird view and in 3D view, plus a bird-view offset for the slot
 * effect. Every vector starts at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameViewConfiguration
{
    [Header("BirdView")]
    public Vector3 MeepleOrientation = new Vector3();

    public Vector3 FieldMeepleOrientation = new Vector3();

    // you can modify the position from the meeple in birdview
    public Vector3 MeepleSlotFXOffset = new Vector3();

    [Header("3DView")]
    public Vector3 MeepleOrientation3D = new Vector3();

    public Vector3 FieldMeepleOrientation3D = new Vector3();
}
