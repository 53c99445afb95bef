/*
 * Entry point of an AI graph. It has a single "Start" flow output, and GetNextNode returns the
 * node connected to it, cast with as so that a non-AI node gives null.
 */
using System;
using UnityEngine;
using NodeEditorFramework;

namespace NodeEditorFramework.Standard
{
    [Node(false, "AI/AIStartNode", true)]
    [Serializable]
    public class AIStartNode : AIGraphNode
    {
        public AIStartNode() : base() { }

        [SerializeField]
        public NodeOutput Output { get { return Outputs[0]; } }

        public override Node Create(Vector2 pos)
        {
            AIStartNode newNode = ScriptableObject.CreateInstance<AIStartNode>();
            newNode.name = "Start Node";
            newNode.rect = new Rect(pos.x, pos.y, 200, 50);
            // This is the only output, so Outputs[0] in GetNextNode and NodeGUI refers to it.
            newNode.CreateOutput("Start", "AIFlow");
            return newNode;
        }


        public override AIGraphNode GetNextNode()
        {
            var lReturnNode = Outputs[0].GetNodeAcrossConnection() as AIGraphNode;
            return lReturnNode;
        }

        protected internal override void NodeGUI()
        {
            Outputs[0].DisplayLayout();
        }
    }
}
