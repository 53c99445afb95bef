/*
 * Gives AI graph nodes a required AI level. When the canvas's agent is below that level, the walk
 * leaves through the too-low-level output; otherwise the subclass picks the next node in
 * EvaluateForNextNode. The node GUI draws one button per level so the required level can be picked
 * in the editor.
 */
using UnityEngine;
using NodeEditorFramework;
using System.Collections.Generic;
using System.Linq;
using System;

namespace NodeEditorFramework.Standard
{
    [Serializable]
    public abstract class AIConditionNode : AIGraphNode
    {
        public EAILevel AILevel;

        private const string m_GetNextNode_AssertString1 = "AI player is null while going through graph.";
        private const string m_GetNextNode_AssertString2 = "AIConditionNode does not have a Too Low Level output linked.";

        public abstract AIGraphNode EvaluateForNextNode();

        /// <summary>
        /// By default the too-low-level exit is the first output, so subclasses create it before
        /// their other outputs unless they override this.
        /// </summary>
        public virtual NodeOutput NotMeetRequiredLevelOutput()
        {
            return Outputs[0];
        }
        public override AIGraphNode GetNextNode()
        {
            // check AI level
            EAILevel lAIPlayerLevel = AICanvasProxy.AIAgent.AILevel;

            // if not enough, go to the "too low level output"
            if (lAIPlayerLevel < AILevel)
                return NotMeetRequiredLevelOutput().GetNodeAcrossConnection() as AIGraphNode;

            // else go through the condition to go to its execution path
            return EvaluateForNextNode();
        }
        protected internal override void NodeGUI()
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Values and names come back in the same order, so index i in both lists describes the
            // same level.
            List<int> lAIEAILevelAsInt = Enum.GetValues(typeof(EAILevel)).Cast<int>().ToList();
            List<string> lAIEAILevelAsString = Enum.GetNames(typeof(EAILevel)).ToList();
            for (int i = 0; i < lAIEAILevelAsString.Count; i++)
            {
                if (lAIEAILevelAsInt[i] == (int)EAILevel.ExtremelySmart) continue;// It is not playable

                if (lAIEAILevelAsInt[i] == (int)AILevel)
                    GUI.color = Color.green;

                if (GUILayout.Button(lAIEAILevelAsString[i])) AILevel = (EAILevel)lAIEAILevelAsInt[i];
                // Reset the colour after each button so only the selected level is drawn green.
                GUI.color = Color.white;
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();
        }
    }
}
