/*
 * Base for the AI variable nodes. It derives node IDs from short class names and lazily caches the
 * canvas cast to AICanvas.
 */
using System;
using UnityEngine;
using NodeEditorFramework.Standard;
using NodeEditorFramework.Utilities;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Linq;

namespace NodeEditorFramework.Standard
{
	public abstract class AIVariableNode : Node 
	{
		private AICanvas m_AICanvasProxy;
		
		protected AIVariableNode () {}
		
		protected NodeOutput Output {get { return this.Outputs[0]; } }

		public override string GetID 
		{
			get
			{
				// "NodeEditorFramework.Standard.AIIntVariableNode" becomes "AIIntVariableNode".
				// GetNodeID<T> gives the same string for a type without an instance.
				return this.GetType().ToString().Split(new char[] { '.' }).Last();
			}
		}

		public static string GetNodeID<T>()
		{
			return typeof(T).ToString().Split(new char[] { '.' }).Last();
		}

		protected AICanvas AICanvasProxy
		{
			get
			{
				// The as-cast yields null for a canvas that is not an AICanvas, so the cache stays
				// empty and the cast is retried on every access.
				if (this.m_AICanvasProxy == null)
					this.m_AICanvasProxy = this.Canvas as AICanvas;
				return this.m_AICanvasProxy;
			}
		}
	}
}
