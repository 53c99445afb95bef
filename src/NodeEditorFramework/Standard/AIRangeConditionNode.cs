/*
 * Routes the AI graph by a numeric value. The value is read from the connected float or int
 * variable node and tested against a list of ranges; range i leads out through Outputs[i + 1],
 * because Outputs[0] is the too-low-level exit from AIConditionNode. The GUI keeps two boundary
 * ranges reaching to minus and plus INFINITY and lets the user add or remove further ranges and
 * edit their bounds and inclusiveness. Ranges and outputs must stay index-aligned, so every add or
 * remove changes both together.
 */
using NodeEditorFramework.Utilities;
using UnityEngine;
using NodeEditorFramework;
using System.Collections.Generic;
using System;

namespace NodeEditorFramework.Standard
{
    [Node(false, "AI/Condition/Range Node")]
    [Serializable]
    public class AIRangeConditionNode : AIConditionNode
    {
        public AIRangeConditionNode() : base() { }

        /// <summary>
        /// For the two boundary ranges, bounds at or beyond plus or minus this value are displayed
        /// as infinity.
        /// </summary>
        private const float INFINITY = 100000000f;

        /// <summary>
        /// Index 0 holds the lower boundary range and index 1 the upper one; user ranges start at
        /// index 2.
        /// </summary>
        [SerializeField]
        public List<AIRangeConditionData> Ranges = new List<AIRangeConditionData>();

        public NodeInput Input { get { return Inputs[0]; } }
        public NodeInput FloatInput { get { return Inputs[1]; } }
        public NodeInput IntInput { get { return Inputs[2]; } }

        public override Node Create(Vector2 pos)
        {
            AIRangeConditionNode node = new AIRangeConditionNode();
            node.rect = new Rect(pos.x, pos.y, 300, 150);

            node.CreateInput(">Entry", "AIFlow");
            node.CreateInput(">Float Value", "Float");
            node.CreateInput(">Int Value", "Int");
            // This bottom output becomes Outputs[0], the too-low-level exit; range outputs are
            // appended after it.
            node.CreateOutput("", "AIFlow", NodeSide.Bottom);

            return node;
        }

        public override AIGraphNode EvaluateForNextNode()
        {
            // With neither input connected the value stays 0; the float input wins when both are
            // connected.
            float value = 0;
            bool lHasFloatInputConnection = FloatInput.connections.Count > 0;
            bool lHasIntInputConnection = IntInput.connections.Count > 0;

            if (lHasFloatInputConnection)
                value = (FloatInput.GetNodeAcrossConnection() as AIFloatVariableNode).GetFloatValue();
            else if (lHasIntInputConnection)
                value = (IntInput.GetNodeAcrossConnection() as AIIntVariableNode).GetIntValue();

            // The first range in list order that contains the value and has a connected output
            // wins. With the default exclusive ranges (-INFINITY,0) and (0,INFINITY), the value 5
            // fails range 0 and matches range 1, leaving through Outputs[2]. The value 0 matches
            // neither and falls through to the error.
            for (int i = 0; i < Ranges.Count; i++)
            {
                if (Ranges[i].MinInclusive ? value >= Ranges[i].Min : value > Ranges[i].Min)
                    if (Ranges[i].MaxInclusive ? value <= Ranges[i].Max : value < Ranges[i].Max)
                    {
                        // A matching range with nothing connected is skipped, so a later
                        // overlapping range can still take the value.
                        if (Outputs[i + 1].connections.Count > 0)
                            return Outputs[i + 1].GetNodeAcrossConnection() as AIGraphNode;
                        else
                            continue; // We do this so user's knows when his setup is faulty
                    }
            }

            // something's wrong
            Debug.LogError("ERROR: Range node could not find next node value. ");
            // Reached when no range both contains the value and has a connection.
            return null;
        }

        protected internal override void NodeGUI()
        {
            base.NodeGUI();

            // Seed the two boundary ranges on first draw; this also creates Outputs[1] and
            // Outputs[2].
            if (Ranges.Count == 0)
                CreateNewRangeOutput(-INFINITY, 0);
            if (Ranges.Count == 1)
                CreateNewRangeOutput(0, INFINITY);

            // Height grows 25 per range, e.g. three ranges give 140 + 75 = 215.
            rect = new Rect(rect.x, rect.y, 300, 140 + Ranges.Count * 25);

            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.FlexibleSpace();

            GUILayout.Label(Name);

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            GUI.color = Color.green;
            if (GUILayout.Button("Create new range output"))
            {
                CreateNewRangeOutput(0f, 0);
            }
            GUI.color = Color.white;

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();
            Inputs[0].DisplayLayout();
            GUILayout.Label(string.Empty);
            Inputs[1].DisplayLayout();
            Inputs[2].DisplayLayout();
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            GUILayout.BeginVertical();

            // The lower boundary is drawn first, then user ranges from the last down to index 2,
            // then the upper boundary. Walking downward means that if a "-" button removes range
            // i, every index still to be drawn is below i and unchanged.
            DisplayRangeOutput(0, Ranges[0], true);

            for (int i = Ranges.Count - 1; i >= 2; i--)
            {
                DisplayRangeOutput(i, Ranges[i]);
            }

            DisplayRangeOutput(1, Ranges[1], true);

            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            Outputs[0].DisplayLayout();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            // Labels the bottom too-low-level output, placed from the node's current height.
            GUI.Label(new Rect(25, rect.height - 20, 100, 20), "Level too low");
        }

        /// <summary>
        /// Draws one range row. aApplyInfinityRule marks a boundary range, which gets no remove
        /// button and shows an infinity label instead of a field while its bound stays beyond
        /// INFINITY.
        /// </summary>
        private void DisplayRangeOutput(int aIndex, AIRangeConditionData aRangeOutput, bool aApplyInfinityRule = false)
        {
            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.FlexibleSpace();

            if (!aApplyInfinityRule)
            {
                GUI.color = Color.red;
                if (GUILayout.Button("-"))
                {
                    // Removing range i also deletes Outputs[i + 1], so later ranges stay paired
                    // with their outputs. The early return closes the row's outer group because
                    // the rest of the row is not drawn.
                    Ranges.RemoveAt(aIndex);
                    DeleteNodeOutput(Outputs[aIndex + 1]);
                    GUI.color = Color.white;
                    GUILayout.EndHorizontal();
                    return;
                }
                GUI.color = Color.white;
                GUILayout.FlexibleSpace();
            }

            GUILayout.BeginHorizontal();
            if (aApplyInfinityRule && aRangeOutput.Min <= -INFINITY)
            {
                GUILayout.Label("-∞");
            }
            else
            {
                if (GUILayout.Button((aRangeOutput.MinInclusive ? "[" : "]")))
                {
                    aRangeOutput.MinInclusive = !aRangeOutput.MinInclusive;
                }
                // Min is clamped to at most Max, and Max to at least Min, so an edit never inverts
                // the range.
                aRangeOutput.Min = Mathf.Min(RTEditorGUI.FloatField(GUIContent.none, aRangeOutput.Min), aRangeOutput.Max);
            }
            GUILayout.Label(":");
            if (aApplyInfinityRule && aRangeOutput.Max >= INFINITY)
            {
                GUILayout.Label("∞");
            }
            else
            {
                aRangeOutput.Max = Mathf.Max(RTEditorGUI.FloatField(GUIContent.none, aRangeOutput.Max), aRangeOutput.Min);
                if (GUILayout.Button((aRangeOutput.MaxInclusive ? "]" : "[")))
                {
                    aRangeOutput.MaxInclusive = !aRangeOutput.MaxInclusive;
                }
            }

            if (Outputs[aIndex + 1] != null)
                Outputs[aIndex + 1].DisplayLayout();

            GUILayout.EndHorizontal();

            GUILayout.EndHorizontal();
        }
        /// <summary>
        /// Adds a range and its output in one step, keeping Ranges[i] paired with Outputs[i + 1];
        /// both bounds default to exclusive.
        /// </summary>
        private void CreateNewRangeOutput(float aMinValue, float aMaxValue, bool aMinInclusive = false, bool aMaxInclusive = false)
        {
            AIRangeConditionData lRange = new AIRangeConditionData();
            lRange.Min = aMinValue;
            lRange.Max = aMaxValue;
            lRange.MinInclusive = aMinInclusive;
            lRange.MaxInclusive = aMaxInclusive;

            Ranges.Add(lRange);
            CreateOutput("", "AIFlow");
        }
    }

    [Serializable]
    public class AIRangeConditionData
    {
        public float Min;
        public float Max;
        public bool MinInclusive;
        public bool MaxInclusive;
    }
}
