/*
 * Exposes one of the computer opponent's move-evaluation scores as a float output. The score is
 * chosen from the EAIAgentVariable list through a popup drawn inside the node. Create gives the
 * node a single "Float" output and a fresh popup. On each draw, NodeGUI resizes the node, draws
 * the knob, shows the spaced score name and its live value, then lets the popup overwrite
 * VariableType. GetFloatValue reads the matching AICanvasProxy member, so the node only yields
 * scores on a canvas that is an AICanvas.
 */
using System;
using System.Linq;
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework.Utilities;

namespace NodeEditorFramework.Standard
{
	[Serializable]
	[Node(false, "AI/Variables/AI Variable", false, new System.Type[0], new Type[] { typeof(AICanvas) })]
	public class AIAgentFloatVariableNode : AIFloatVariableNode 
	{
		// Created only in Create. NodeGUI reads it on every draw, so a node built another way has
		// no popup to query.
		[SerializeField]
		private NodeEditorPopup m_NodeEditorPopup_NodeType;
		// Decides which canvas score GetFloatValue returns. NodeGUI rewrites it from the popup on
		// each draw.
		[SerializeField]
		public EAIAgentVariable VariableType;
		
		// Shared hover background for the popup style, created once and reused on every draw.
		private static Texture2D s_PopupHoverTexture;

		public AIAgentFloatVariableNode () { }

		public NodeOutput Output { get { return this.Outputs [0]; } }

		// The 125x30 size lasts only until the first draw, when NodeGUI sets the width to 200.
		public override Node Create(Vector2 pos) {
			AIAgentFloatVariableNode s = new AIAgentFloatVariableNode ();
			s.name = "AI Variable";
			s.rect = new Rect(pos.x, pos.y, 125f, 30f);
			s.CreateOutput("", "Float");
			s.m_NodeEditorPopup_NodeType = new NodeEditorPopup ();
			return s;
		}

		// Any enum member without a case here returns 0.
		public override float GetFloatValue()
		{
			switch (this.VariableType) 
			{
				case EAIAgentVariable.AddToOwnFeature: return this.AICanvasProxy.AddToOwnFeature;
				case EAIAgentVariable.CityInOwnField: return this.AICanvasProxy.CityInOwnField;
				case EAIAgentVariable.CloseOwnFeature: return this.AICanvasProxy.CloseOwnFeature;
				case EAIAgentVariable.CloseShared: return this.AICanvasProxy.CloseShared;
				case EAIAgentVariable.EndOneSide: return this.AICanvasProxy.EndOneSide;
				case EAIAgentVariable.Farness: return this.AICanvasProxy.Farness;
				case EAIAgentVariable.FeatureDistance: return this.AICanvasProxy.FeatureDistance;
				case EAIAgentVariable.JoinAndSplitFeature: return this.AICanvasProxy.JoinAndSplitFeature;
				case EAIAgentVariable.OpenTileToGrabControl: return this.AICanvasProxy.OpenTileToGrabControl;
			}
			return 0;
		}

		protected internal override void NodeGUI()
		{
			// GetValues and GetNames come back in the same order, so position i in one list
			// matches position i in the other.
			var enumValues = System.Enum.GetValues(typeof(EAIAgentVariable)).Cast<int>().ToList();
			var nameValues = System.Enum.GetNames(typeof(EAIAgentVariable)).ToList();
			// The node is 105 high, plus 22 per enum member while the popup list is open. With
			// nine members that gives 105 + 9 * 22 = 303.
			this.rect = new Rect(this.rect.x, this.rect.y, 200f, 105f + (!this.m_NodeEditorPopup_NodeType.isClickedComboButton ? 0 : enumValues.Count * 22));
			GUILayout.BeginHorizontal (); 
			GUILayout.BeginVertical ();
			this.Outputs [0].DisplayLayout ();
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal ();
			
			//Label
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace(); GUI.color = Color.cyan;
			// Puts a space before every capital letter, so "CloseShared" becomes " Close Shared".
			// The flexible spaces centre the result.
			GUILayout.Label(this.VariableType.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString()).ToList().Aggregate((i,j) => i + j));
			GUI.color = Color.white; GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The value is recomputed from the canvas on every repaint, so it follows the current
			// evaluation.
			GUILayout.Label("Value: " + this.GetFloatValue());
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Label ("");
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();

			int index = enumValues.IndexOf((int)this.VariableType);
			GUIContent[] enumsContent = new GUIContent[nameValues.Count];
            for (int i = 0; i < nameValues.Count; i++)
            {
                enumsContent[i] = new GUIContent(nameValues[i]);
            }
			var style = new GUIStyle();
			style.normal.textColor = UnityEngine.Color.white;
			if (s_PopupHoverTexture == null)
				s_PopupHoverTexture = new Texture2D(2, 2);
			style.onHover.background = style.hover.background = s_PopupHoverTexture;
			style.padding.left = style.padding.right = style.padding.top = style.padding.bottom = 4;
			// The popup sits at a fixed spot below the label box. Its returned index points into
			// enumsContent, which is built from nameValues.
			index = this.m_NodeEditorPopup_NodeType.List(new Rect(25, 60, 150f, 20),
                "Change Variable",
                enumsContent,
                style);
			// Mapping the index through enumValues stores the real enum value, so the result stays
			// right even if the values are not 0 to n-1.
			this.VariableType = (EAIAgentVariable)enumValues[index];

		}
	}
}
