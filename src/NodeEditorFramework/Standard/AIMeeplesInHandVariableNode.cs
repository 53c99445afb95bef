/*
 * Gives, as an integer output, how many meeples the AI player still holds, read live through the
 * canvas proxy. There is no field to edit.
 */
using System;
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework.Utilities;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace NodeEditorFramework.Standard
{
	[Node(false, "AI/Variables/Meeples In Hand", false, new System.Type[0], new Type[] { typeof(AICanvas) })]
	public class AIMeeplesInHandVariableNode : AIIntVariableNode 
	{
		public AIMeeplesInHandVariableNode () { }
		
		public override Node Create(Vector2 pos) 
		{
			AIMeeplesInHandVariableNode s = new AIMeeplesInHandVariableNode ();
			s.name = "Meeples left in hand";
			s.rect = new Rect(pos.x, pos.y, 125f, 30f);
			s.CreateOutput("", "Int");
			return s;
		}
		
		public override int GetIntValue()
		{
			// Requires the canvas to be an AICanvas with an AIPlayer set.
			return this.AICanvasProxy.AIPlayer.MeepleCountLeft;
		}
		
		// Only pins the size to 200x30, so the inherited integer field is never drawn here.
		protected internal override void NodeGUI()
		{
			this.rect = new Rect(this.rect.x, this.rect.y, 200f, 30f);
		}
	}
}
