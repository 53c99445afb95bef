/*
 * Registers the "Int" connection type, binding the identifier passed to CreateOutput to
 * System.Int32. It also sets the colour of its knobs and connections and their knob textures.
 */
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework;
using System;

namespace NodeEditorFramework
{
	public class IntType : IConnectionTypeDeclaration 
	{
		public IntType () { }

		public string Identifier { get { return "Int"; } }
		public Type Type { get { return typeof(int); } } 
		public Color Color { get { return new Color(0.0f, 1.0f, 0.68f, 1.00f); } } // a greenish
		public string InKnobTex { get { return "Textures/In_Knob.png"; } }
		public string OutKnobTex { get { return "Textures/Out_Knob.png"; } }
	}
}
