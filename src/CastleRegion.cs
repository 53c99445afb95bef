using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;
using System.Linq;

public partial class CastleRegion : MergeableRegion
{
    private int _NumberOfShields;
    private int _NumberOfCathedrals;

    private static FastPool<CastleRegion> m_Pool = new FastPool<CastleRegion>();

    public static float PotentialPointMultiplier = 1.1f;

    public  CastleRegion()
    {
        RegionType = ERegion.Castle;
    }

    public static CastleRegion CreateNew()
    {
        CastleRegion lRet = m_Pool.Get();

        lRet.ResetRegion();

        return lRet;
    }

    public override void ResetRegion()
    {
        base.ResetRegion();
        m_RegionMeepleSlotType = EMeepleSlotType.Castle;
        _NumberOfShields = 0;
        _NumberOfCathedrals = 0;
    }

    /// <summary>
    /// called by the tile when a meeple is placed on a cathedral region
    /// </summary>
    public void AddCathedralOnCastle()
    {
        _NumberOfCathedrals++;
        if (ParentRegion != null)
        {
            ((CastleRegion)ParentRegion).AddCathedralOnCastle();
        }
    }

    /// <summary>
    /// called by the tile when a meeple is removed on a cathedral region
    /// </summary>
    public void RemoveCathedralOnCastle()
    {
        _NumberOfCathedrals--;
        if (ParentRegion != null)
        {
            ((CastleRegion)ParentRegion).RemoveCathedralOnCastle();
        }
    }

    public void IncrementCastleRegionShield()
    {
        _NumberOfShields++;
        if (ParentRegion != null)
        {
            ((CastleRegion)ParentRegion).IncrementCastleRegionShield();
        }
    }

    public void DecrementCastleRegionShield()
    {
        _NumberOfShields--;
        if (ParentRegion != null)
        {
            ((CastleRegion)ParentRegion).DecrementCastleRegionShield();
        }
    }

    public void CloseCastleRegion()
    {
        List<GameObject> lCastleFlags = new List<GameObject>();
        List<CarcPlayer> lOwners = GetRegionOwners();
        MonoSingleton<AchievementManager>.Instance.CompleteCastle(lOwners, _TileRegionData.Count, _Meeples, _NumberOfShields, _NumberOfCathedrals);
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnCastleCompleted, lOwners);

        for (int i = 0; i < _TileRegionData.Count; i++)
        {
            // Score Feedback FX
            Tile tileInstance = MonoSingleton<TileManager>.Instance.GetTileInstance(_TileRegionData[i].m_TileDataKey);
            tileInstance.ShowScoreFeedback(lOwners);

            // get the flags and do stuff with them
            for (int j = 0; j < _TileRegionData[i].m_MeepleSlot.CastleFlags.Count; j++)
            {
                lCastleFlags.Add(_TileRegionData[i].m_MeepleSlot.CastleFlags[j]);

                //removed them from tile parenting, so they are not affected by the construction anim
                _TileRegionData[i].m_MeepleSlot.CastleFlags[j].transform.SetParent(tileInstance.HouseAnims[0].transform);
                _TileRegionData[i].m_MeepleSlot.CastleFlags[j].SetActive(false);
            }

            if (QualitySettings.GetQualityLevel() == (int)EGraphicsQuality.High) //only felt that the towers added enough quality for HIGH QUALITY
            {
                List<TileSection> tileSections;
                tileInstance.GetTileRegionAdjacentCorner(Tile.GetSection(tileInstance.m_TileData, _TileRegionData[i].m_MeepleSlot.m_AssociatedRegion), out tileSections);

                for (int ji = 0; ji < tileSections.Count; ji++)
                {
                    tileInstance.TrySpawnTower(tileSections[ji]);
                }
            }

            tileInstance.BeginCastleConstructionAnimation(_TileRegionData[i].m_MeepleSlot);

            if (MonoSingleton<SoundManager>.IsInstantiated && !MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading)
            {
                MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.CompleteCity, null);
            }
        }

        // SORTS THE FLAGS IN ORDER TO BUILD THE "THREAD OF FLAGS
        List<GameObject> lSortedCastleFlags = new List<GameObject>();
        lSortedCastleFlags.Add(lCastleFlags[0]);
        lCastleFlags.RemoveAt(0);

        while (lCastleFlags.Count > 0)
        {
            int closestIndex = GetClosestFlag(lCastleFlags, lSortedCastleFlags[lSortedCastleFlags.Count - 1]);
            lSortedCastleFlags.Add(lCastleFlags[closestIndex]);
            lCastleFlags.RemoveAt(closestIndex);
        }
        // END FLAG SORT

        List<Color> lPlayerColors = lOwners.Select(ow => ow.PlayerColor).ToList();
        List<int> lPlayerIds = lOwners.Select(ow => (int)ow.LocalPlayerID).ToList();

        if (lPlayerColors.Count > 0)
        {
            int lPlayerToAssign = 0;

            foreach (GameObject flag in lSortedCastleFlags)
            {
                flag.SetActive(true);
                foreach (Transform child in flag.transform)
                {
                    Renderer lRenderer = child.GetComponent<Renderer>();
                    if (lRenderer != null)
                    {
                        lRenderer.shadowCastingMode = ShadowCastingMode.Off;
                        lRenderer.receiveShadows = false;

                        foreach (Material material in lRenderer.sharedMaterials)
                        {
                            if (material.name.Contains("m_flag"))
                            {
                                SetFlagColor(lRenderer, material, lPlayerIds[lPlayerToAssign]);
                            }
                        }
                    }
                }
                lPlayerToAssign++;
                if (lPlayerToAssign >= lPlayerColors.Count) // LOOP THE PLAYERS TO ASSIGN THE COLOR OF FLAGS
                {
                    lPlayerToAssign = 0;
                }
            }
        }
    }

    private void SetFlagColor(Renderer aRenderer, Material aMaterial, int aLocalPlayerId)
    {
        MaterialPropertyBlock mpb = MonoSingleton<GameManager>.Instance.Game.m_FlagMaterialPropertyBlocks[aLocalPlayerId % 6];
        if (mpb == null)
        {
            mpb = new MaterialPropertyBlock();
            aRenderer.GetPropertyBlock(mpb);
            mpb.SetColor("_Color", (MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerByLocalId(aLocalPlayerId) as CarcPlayer).PlayerColor);
            MonoSingleton<GameManager>.Instance.Game.m_FlagMaterialPropertyBlocks[aLocalPlayerId % 6] = mpb;
        }
        aRenderer.SetPropertyBlock(mpb);
    }

    private int GetClosestFlag(List<GameObject> flags, GameObject aFlagToFindClosest)
    {
        float dist = 9999999f;
        int result = -1;
        for (int i = 0; i < flags.Count; i++)
        {
            float flagDist = Vector3.Distance(flags[i].transform.position, aFlagToFindClosest.transform.position);
            if (dist > flagDist)
            {
                dist = flagDist;
                result = i;
            }
        }

        return result;
    }

    public override void MergeChildElements(Region aChildRegion)
    {
        // merge region type specifics here
        // Add open edges, nb tiles, owners, points, etc..

        base.MergeChildElements(aChildRegion);

        _NumberOfCathedrals += ((CastleRegion)aChildRegion)._NumberOfCathedrals;
        _NumberOfShields += ((CastleRegion)aChildRegion)._NumberOfShields;
    }

    public override int GetRegionScore(bool aEndOfGame)
    {
        if (ParentRegion != null && ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion)
        {
            //this means an error occured, we are not supposed to check score on children regions
            Debug.LogError("ERROR: we asked a child region to evaluate its worth, this should never happen. ");
        }

        int lPointsPerTile = 0;
        if (_NumberOfCathedrals > 0)
        {
            //You would normally evaluate worth while regions are still being built. 
            //If _NumberOpenEdge is equal to 0 then we know the castle is closed,
            //Therefore the we allow cathedrals to be worth 
            if (_NumberOpenEdge <= 0)
            {
                lPointsPerTile = 3;
            }
            else
            {
                lPointsPerTile = 0;
            }
        }
        else if (_NumberOpenEdge > 0)
        {
            lPointsPerTile = 1;
        }
        else
        {
            lPointsPerTile = 2;
        }

        int lPointsWon = (GetNbTiles() + _NumberOfShields) * lPointsPerTile;
        return lPointsWon;
    }

    public override RegionReward EvaluateRegionRewards(bool aEndOfGame)
    {
        if (ParentRegion != null && ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion)
        {
            //this means an error occured, we are not supposed to check score on children regions
            Debug.LogError("ERROR: we asked a child region to evaluate its worth, this should never happen. ");
        }

        RegionReward lReward = new RegionReward();

        lReward.m_ScoreType = EScoreType.Castle;
        lReward.PointsWon = GetRegionScore(aEndOfGame);

        return lReward;
    }

    /// <summary>
    /// Calculate the region worth based on the state it is now
    /// </summary>
    public override float EvaluateRegionPotentialPointsForPlayer()
    {
        float lPointsPerTile = 0;
        if (_NumberOfCathedrals > 0)
        {
            if (IsRegionClosed())
            {
                lPointsPerTile = 3;
            }
        }
        else
        {
            lPointsPerTile = IsRegionClosed() ? 2 : 1;
        }

        return (GetNbTiles() + _NumberOfShields) * lPointsPerTile;
    }
    /// <summary>
    /// Called when deepcopying the Board, then the regions
    /// </summary>
    public override MergeableRegion CreateMergeableRegionCopy()
    {
        CastleRegion lRet = CastleRegion.CreateNew();

        lRet._NumberOfShields = this._NumberOfShields;
        lRet._NumberOfCathedrals = this._NumberOfCathedrals;

        return lRet;
    }


    /// <summary>
    /// This can be called when you dont need the castle region at all, it set everything to 0 and put them to the pool
    /// </summary>
    public override void ToPool()
    {
        _NumberOfCathedrals = 0;
        _NumberOfShields = 0;
        ResetRegion();
        m_Pool.Put(this);
    }

    public override float EvaluateMinimumAdditionalPoints()
    {
        if (_NumberOfCathedrals > 0)
        {
            return (GetNbTiles() + _NumberOfShields + _NumberOpenEdge) * 3;
        }
        return (GetNbTiles() + _NumberOfShields + _NumberOpenEdge) * 2;
    }

    /// <summary>
    /// Used by the AI
    /// </summary>
    public override int NumberTilesNeededToClose()
    {
        return 0;
    }

    public int NumberOfCathedral
    {
        get { return _NumberOfCathedrals; }
    }
}
