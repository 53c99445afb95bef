// Stand-in for the Node Editor Framework: Node, a graph node with input and output knobs (drawing is editor-only and left out).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeEditorFramework
{
    public abstract class Node : ScriptableObject
    {
        public Rect rect = new Rect();
        public List<NodeInput> Inputs = new List<NodeInput>();
        public List<NodeOutput> Outputs = new List<NodeOutput>();

        [NonSerialized]
        private NodeCanvas m_canvas;

        public NodeCanvas Canvas
        {
            get { return m_canvas; }
            set { m_canvas = value; }
        }

        public abstract string GetID { get; }

        public abstract Node Create(Vector2 pos);

        protected internal virtual void NodeGUI()
        {
        }

        // Makes a node of the type whose GetID is nodeID, through that type's Create.
        public static Node Create(string nodeID, Vector2 position)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => typeof(Node).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .FirstOrDefault(t => ((Node)Activator.CreateInstance(t)).GetID == nodeID);
            if (type == null)
            {
                Debug.LogError("No node of ID " + nodeID);
                return null;
            }
            return ((Node)Activator.CreateInstance(type)).Create(position);
        }

        public NodeInput CreateInput(string inputName, string inputType)
        {
            NodeInput input = new NodeInput { name = inputName, body = this, typeID = inputType, side = NodeSide.Left };
            Inputs.Add(input);
            return input;
        }

        public NodeOutput CreateOutput(string outputName, string outputType)
        {
            return CreateOutput(outputName, outputType, NodeSide.Right);
        }

        public NodeOutput CreateOutput(string outputName, string outputType, NodeSide nodeSide)
        {
            NodeOutput output = new NodeOutput { name = outputName, body = this, typeID = outputType, side = nodeSide };
            Outputs.Add(output);
            return output;
        }

        public void DeleteNodeOutput(NodeOutput output)
        {
            foreach (NodeInput input in output.connections)
            {
                input.connections.Remove(output);
            }
            output.connections.Clear();
            Outputs.Remove(output);
        }
    }
}
