
/*
 * Base for every node in the AI graph. Each subclass supplies GetNextNode so the graph can be
 * followed node by node, with IsEndNode flagging where it stops. The base also gives typed access
 * to the owning AICanvas, derives node IDs from type names, and offers tile-matching helpers for
 * conditions.
 */
using UnityEngine;
using NodeEditorFramework;
using NodeEditorFramework.Standard;
using System.Collections.Generic;
using System;
using System.Linq;

namespace NodeEditorFramework.Standard
{
    public abstract class AIGraphNode : Node
    {
        protected AIGraphNode()
            : base()
        {
        }

        public virtual bool IsEndNode { get { return false; } }

        /// <summary>
        /// Yields null when the node's canvas is not an AICanvas, because of the as cast.
        /// </summary>
        protected AICanvas AICanvasProxy { get { return Canvas as AICanvas; } }

        public override string GetID
        {
            get
            {
                // Keeps only the text after the last dot of the full type name, e.g.
                // NodeEditorFramework.Standard.AIEndNode gives AIEndNode.
                return GetType().ToString().Split(char.Parse(".")).Last();
            }
        }

        /// <summary>
        /// Gives the same ID as GetID for type T without needing an instance.
        /// </summary>
        public static string GetNodeID<T>()
        {
            return typeof(T).ToString().Split(char.Parse(".")).Last();
        }

        public string Name;

        public abstract AIGraphNode GetNextNode();

        public static int GetNumberOfTilesConnectableToRegion(Region aRegion, List<TileData> aRemainingTiles)
        {
            int lNumberOfTileConnectable = 0;
            int lListCount = aRemainingTiles.Count;
            int lMeepleSlotCount = 0;
            MeepleSlot[] lMeepleSlots = null;

            for (int i = 0; i < lListCount; i++)
            {
                lMeepleSlots = aRemainingTiles[i].m_MeepleSlot;
                lMeepleSlotCount = lMeepleSlots.Length;
                for (int j = 0; j < lMeepleSlotCount; j++)
                {
                    if (aRegion.m_RegionMeepleSlotType == lMeepleSlots[j].MeepleSlotType)
                    {
                        lNumberOfTileConnectable++;
                        // Stop at the first matching slot so each tile counts once. For example,
                        // tiles with slots A,B and A,A checked against region type A count one
                        // each, giving 2.
                        break;
                    }
                }
            }

            return lNumberOfTileConnectable;
        }
        private static List<TileData> GetListOfConnectableTileToRegion(Region aRegion, List<TileData> aTileList)
        {
            var lTileDataConnectable = new List<TileData>();

            for (int i = 0; i < aTileList.Count; i++)
            {
                for (int j = 0; j < aTileList[i].m_MeepleSlot.Length; j++)
                {
                    if (aRegion.m_RegionMeepleSlotType == aTileList[i].m_MeepleSlot[j].MeepleSlotType)
                    {
                        lTileDataConnectable.Add(aTileList[i]);
                    }
                }
            }
            return lTileDataConnectable;
        }
    }
}
