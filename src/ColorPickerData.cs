/*
 * Holds the colour that a palette button hands to ColoringManager.PickUpColor.
 */
using UnityEngine;

public class ColorPickerData : MonoBehaviour {

	public Color color;
}
