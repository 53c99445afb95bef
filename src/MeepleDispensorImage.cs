/*
 * Serializable grouping of one meeple type's image, count text and button animator.
 */
using System;
using TMPro;
using UnityEngine.UI;

[Serializable]
public class MeepleDispensorImage
{
	public EMeepleType		MeepleType;
	public Image			MeepleImage;
	public TextMeshProUGUI	NumberTxt;
	public ButtonAnimator	MeepleButtonAnimator;
}
