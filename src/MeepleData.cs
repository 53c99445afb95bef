/*
 * Data record for one meeple: its owner, its type (Follower unless given), its scene Meeple, its
 * slot, its color and its pool entry; the constructor sets only owner, type and object.
 */
using UnityEngine;

public class MeepleData
{
    CarcPlayer _Owner;

    public EMeepleType MeepleType = EMeepleType.Follower;
    public Meeple MeepleObject;

    public MeepleSlot MeepleSlot;

    public CarcPlayer Owner
    {
        get
        {
            return _Owner;
        }
        set
        {
            _Owner = value;
        }
    }

    public Color MeepleColor
    {
        get; set;
    }

    public EPooledObject m_MeeplePoolObject;

    public MeepleData(CarcPlayer aOwner, EMeepleType aMeepleType, Meeple aMeepleObj = null)
    {
        MeepleType = aMeepleType;

        Owner = aOwner;

        MeepleObject = aMeepleObj;
    }
}
