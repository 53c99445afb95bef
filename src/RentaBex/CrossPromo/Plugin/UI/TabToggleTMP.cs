/*
 * A tab-style toggle with a TextMesh Pro label, recoloured whenever its on state changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.CrossPromo.Plugin.UI
{
    public class TabToggleTMP : Toggle
    {
        public Color ColorOn;
        public Color ColorOff;
        public Color ColorTextOn;
        public Color ColorTextOff = Color.white;
        public TextMeshProUGUI Text;

        protected override void Start()
        {
            base.Start();
            onValueChanged.AddListener(value => Refresh());
            Refresh();
        }

        private void Refresh()
        {
            targetGraphic.color = isOn ? ColorOn : ColorOff;
            Text.color = isOn ? ColorTextOn : ColorTextOff;
        }
    }
}
