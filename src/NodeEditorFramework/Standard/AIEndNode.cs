/*
 * Marks the end of an AI graph walk. It has one "End" flow input, reports itself as an end node
 * and never yields a next node.
 */
using System;
using UnityEngine;
using NodeEditorFramework;
using NodeEditorFramework.Standard;

namespace NodeEditorFramework.Standard
{
    [Node(false, "AI/AIEndNode", true)]
    [Serializable]
    public class AIEndNode : AIGraphNode
    {
        public AIEndNode() : base() { }

        public override bool IsEndNode { get { return true; } }

        public NodeInput Input { get { return Inputs[0]; } }

        public override Node Create(Vector2 pos)
        {
            AIEndNode newNode = ScriptableObject.CreateInstance<AIEndNode>();
            newNode.name = "End Node";
            newNode.rect = new Rect(pos.x, pos.y, 200, 50);
            // The input uses the "AIFlow" connection type, which matches the flow outputs of the
            // other AI nodes so they can link here.
            newNode.CreateInput("End", "AIFlow");

            return newNode;
        }

        public override AIGraphNode GetNextNode()
        {
            // End node never have a next node.
            return null;
        }

        protected internal override void NodeGUI()
        {
            Inputs[0].DisplayLayout();
        }
    }
}
