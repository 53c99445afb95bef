// Stand-in for the Node Editor Framework: NodeKnob, NodeInput and NodeOutput; connections are kept on both ends and followed for real.
using System.Collections.Generic;
using UnityEngine;

namespace NodeEditorFramework
{
    public enum NodeSide
    {
        Left,
        Right,
        Top,
        Bottom,
    }

    public abstract class NodeKnob : ScriptableObject
    {
        public Node body;
        public string typeID;
        public NodeSide side;

        public void DisplayLayout()
        {
        }
    }

    public class NodeInput : NodeKnob
    {
        public List<NodeOutput> connections = new List<NodeOutput>();

        public Node GetNodeAcrossConnection()
        {
            return connections.Count > 0 && connections[0] != null ? connections[0].body : null;
        }
    }

    public class NodeOutput : NodeKnob
    {
        public List<NodeInput> connections = new List<NodeInput>();

        public Node GetNodeAcrossConnection()
        {
            return connections.Count > 0 && connections[0] != null ? connections[0].body : null;
        }
    }
}
