/*
 * Holds a constant integer, typed into the inline field in NodeGUI and returned by GetIntValue
 * through the "Int" output. Subclasses such as the opponent-score and pieces-in-hand nodes
 * override GetIntValue to compute the value instead.
 */
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework.Utilities;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace NodeEditorFramework.Standard
{
	[Node(false, "AI/Variables/Int")]
	public class AIIntVariableNode : AIVariableNode 
	{
		public int IntValue;
		
		public AIIntVariableNode () { }
		
		public override Node Create(Vector2 pos) 
		{
			AIIntVariableNode s = new AIIntVariableNode ();
			s.rect = new Rect(pos.x, pos.y, 100f, 50f);
			s.CreateOutput("", "Int");
			return s;
		}
		
		/// <summary>
		/// Overridden by nodes that read their value from the AI canvas.
		/// </summary>
		public virtual int GetIntValue()
		{
			return this.IntValue;
		}
		
		protected internal override void NodeGUI()
		{
			GUILayout.BeginHorizontal (); 
			GUILayout.BeginVertical ();
			this.Outputs [0].DisplayLayout ();
			GUILayout.EndVertical ();
			IntValue = RTEditorGUI.IntField (GUIContent.none, IntValue);
			GUILayout.EndHorizontal ();
		}
	}
}
