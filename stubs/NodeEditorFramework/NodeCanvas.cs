// Stand-in for the Node Editor Framework: NodeCanvas, the asset that holds a graph's nodes.
using System.Collections.Generic;
using UnityEngine;

namespace NodeEditorFramework
{
    public abstract class NodeCanvas : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        public virtual void OnCanvasCreated()
        {
        }

        public virtual void ExtendCanvasSideGUI()
        {
        }
    }
}
