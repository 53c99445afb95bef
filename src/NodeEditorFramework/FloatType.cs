/*
 * Declares the "Float" connection type named in CreateOutput calls, tying it to System.Single with
 * cyan connections and the shared knob textures.
 */
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework;
using System;

namespace NodeEditorFramework
{
	public class FloatType : IConnectionTypeDeclaration 
	{
		public FloatType () { }
		
		public string Identifier { get { return "Float"; } }
		public Type Type { get { return typeof(float); } } 
		public Color Color { get { return Color.cyan; } }
		public string InKnobTex { get { return "Textures/In_Knob.png"; } }
		public string OutKnobTex { get { return "Textures/Out_Knob.png"; } }
	}
}
