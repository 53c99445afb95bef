/*
 * Declares the AIFlow connection type for the node editor: its value type is void, so its links
 * carry no data, and they are drawn in magenta with the given in and out knob textures.
 */
using UnityEngine;
using System;
using NodeEditorFramework;

namespace NodeEditorFramework
{
    public class AIFlow : IConnectionTypeDeclaration
    {
        public AIFlow ()
            : base ()
        {
        }
        public string Identifier
        {
            get { return "AIFlow"; }
        }
        public Type Type
        {
            get { return typeof ( void ); }
        }
        public Color Color
        {
            get { return Color.magenta; }
        }
        public string InKnobTex
        {
            get { return "Textures/In_Knob.png"; }
        }
        public string OutKnobTex
        {
            get { return "Textures/Out_Knob.png"; }
        }
    }
}
