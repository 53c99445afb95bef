/*
 * A tab-style toggle that recolours its background and label whenever its on state changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.Common.Plugin.UI
{
	[Serializable]
	public class TabToggle : Toggle
	{
		public Color ColorOn;
		public Color ColorOff;
		public Color ColorCheckMarkOn;
		public Text Text;
		public Image CheckMark;

	    protected override void Start()
		{
			base.Start();

			onValueChanged.AddListener(OnValueChanged);
		}

		private void OnValueChanged(bool value)
		{
			RefreshShadowLine();
		}

		private void RefreshShadowLine()
		{
			targetGraphic.color = isOn ? ColorOn : ColorOff;
			// The label takes the check-mark colour when on and plain white when off. The check
			// mark itself always keeps its colour.
			Text.color = isOn ? ColorCheckMarkOn : Color.white;
			CheckMark.color = ColorCheckMarkOn;
		}
	}
}
