// Stand-in for the Node Editor Framework: NodeAttribute and NodeCanvasTypeAttribute, the editor's menu entries.
using System;

namespace NodeEditorFramework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeAttribute : Attribute
    {
        public NodeAttribute(bool hideNode, string contextText, bool autoLayout = false, Type[] limitToCanvasTypes = null, Type[] limitToCanvasTypesExtra = null)
        {
            hide = hideNode;
            contextMenuText = contextText;
            typeOfNodeCanvas = limitToCanvasTypesExtra ?? limitToCanvasTypes;
        }

        public bool hide { get; private set; }
        public string contextMenuText { get; private set; }
        public Type[] typeOfNodeCanvas { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NodeCanvasTypeAttribute : Attribute
    {
        public NodeCanvasTypeAttribute(string displayName)
        {
            Name = displayName;
        }

        public string Name { get; private set; }
    }
}
