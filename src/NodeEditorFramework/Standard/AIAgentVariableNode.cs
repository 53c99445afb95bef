/*
 * Exposes one of the computer opponent's move-evaluation scores as an integer output by truncating
 * the canvas's decimal score. The score is picked with an in-node popup over EAIAgentVariable.
 * Create makes one "Int" output and a new popup. NodeGUI sizes the node, draws the knob, a
 * labelled live value and the popup, whose choice is written back to VariableType. GetIntValue
 * switches on that choice and reads the matching AICanvasProxy member, which needs the canvas to
 * be an AICanvas.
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
	public class AIAgentVariableNode : AIIntVariableNode 
	{
		// Built only by Create. NodeGUI asks it each draw whether its list is open.
		[SerializeField]
		private NodeEditorPopup m_NodeEditorPopup_NodeType;
		// Hover background shared by every draw of every instance of this node.
		private static Texture2D s_HoverTexture;
		// Selects which canvas score GetIntValue converts, and is replaced from the popup on every
		// draw.
		[SerializeField]
		public EAIAgentVariable VariableType;

		public AIAgentVariableNode () { }

		public NodeOutput Output { get { return this.Outputs [0]; } }

		public override Node Create(Vector2 pos) {
			AIAgentVariableNode s = new AIAgentVariableNode ();
			s.name = "AI Variable";
			s.rect = new Rect(pos.x, pos.y, 125f, 30f);
			s.CreateOutput("", "Int");
			s.m_NodeEditorPopup_NodeType = new NodeEditorPopup ();
			return s;
		}

		// The cast truncates toward zero, so 2.7 gives 2 and -1.5 gives -1. Unlisted members give
		// 0.
		public override int GetIntValue()
		{
			switch (this.VariableType) 
			{
				case EAIAgentVariable.AddToOwnFeature: return (int)this.AICanvasProxy.AddToOwnFeature;
				case EAIAgentVariable.CityInOwnField: return (int)this.AICanvasProxy.CityInOwnField;
				case EAIAgentVariable.CloseOwnFeature: return (int)this.AICanvasProxy.CloseOwnFeature;
				case EAIAgentVariable.CloseShared: return (int)this.AICanvasProxy.CloseShared;
				case EAIAgentVariable.EndOneSide: return (int)this.AICanvasProxy.EndOneSide;
				case EAIAgentVariable.Farness: return (int)this.AICanvasProxy.Farness;
				case EAIAgentVariable.FeatureDistance: return (int)this.AICanvasProxy.FeatureDistance;
				case EAIAgentVariable.JoinAndSplitFeature: return (int)this.AICanvasProxy.JoinAndSplitFeature;
				case EAIAgentVariable.OpenTileToGrabControl: return (int)this.AICanvasProxy.OpenTileToGrabControl;
			}
			return 0;
		}

		protected internal override void NodeGUI()
		{
			// Value and name lists share order, which lets one index identify the same member in
			// both.
			var enumValues = System.Enum.GetValues(typeof(EAIAgentVariable)).Cast<int>().ToList();
			var nameValues = System.Enum.GetNames(typeof(EAIAgentVariable)).ToList();
			// Width is fixed at 200. Height grows by 22 per member only while the popup is
			// expanded, so the open list fits inside the node.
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
			// A space is added before each uppercase letter, turning "EndOneSide" into " End One
			// Side".
			GUILayout.Label(this.VariableType.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString()).ToList().Aggregate((i,j) => i + j));
			GUI.color = Color.white; GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Shows the truncated integer, not the canvas's decimal score.
			GUILayout.Label("Value: " + this.GetIntValue());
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
			if (s_HoverTexture == null) s_HoverTexture = new Texture2D(2, 2);
			style.onHover.background = style.hover.background = s_HoverTexture;
			style.padding.left = style.padding.right = style.padding.top = style.padding.bottom = 4;
			// The index picked from the name list is translated through enumValues below, keeping
			// stored value and shown name in step.
			index = this.m_NodeEditorPopup_NodeType.List(new Rect(25, 60, 150f, 20),
                "Change Variable",
                enumsContent,
                style);
			this.VariableType = (EAIAgentVariable)enumValues[index];

		}
	}
}
