/*
 * Holds a constant decimal that the inline field in NodeGUI edits and GetFloatValue returns
 * through the "Float" output. Subclasses keep the output and replace GetFloatValue with computed
 * readings.
 */
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework.Utilities;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace NodeEditorFramework.Standard
{
	[Node(false, "AI/Variables/Float")]
	public class AIFloatVariableNode : AIVariableNode 
	{
		public float FloatValue;
		
		public AIFloatVariableNode () { }
		
		public override Node Create(Vector2 pos) 
		{
			AIFloatVariableNode s = new AIFloatVariableNode ();
			s.rect = new Rect(pos.x, pos.y, 100f, 50f);
			s.CreateOutput("", "Float");
			return s;
		}
		
		/// <summary>
		/// Virtual so derived nodes can return a canvas reading instead of the stored constant.
		/// </summary>
		public virtual float GetFloatValue()
		{
			return FloatValue;
		}
		
		protected internal override void NodeGUI()
		{
			GUILayout.BeginHorizontal (); 
			GUILayout.BeginVertical ();
			this.Outputs [0].DisplayLayout ();
			GUILayout.EndVertical ();
			FloatValue = RTEditorGUI.FloatField (GUIContent.none, FloatValue);
			GUILayout.EndHorizontal ();
		}
	}
}
