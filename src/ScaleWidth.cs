/*
 * Stretches the object's x scale by how much wider the screen's aspect ratio is than the reference
 * 1024 × 768.
 */
using UnityEngine;

public class ScaleWidth : MonoBehaviour 
{
	
	[SerializeField]
	private float defaultWidth = 1024;
	[SerializeField]
	private float defaultHeight = 768;
	
	private float defaultRatio;
	
	private float currentWidth;
	private float currentHeight;
	private float currentRatio;
	

	
	void Start () 
	{
		rescale();
	}
	

	
	public void rescale()
	{
		currentWidth = Screen.width;
		currentHeight = Screen.height;
		currentRatio = currentWidth / currentHeight;
		
		defaultRatio = defaultWidth / defaultHeight;
		
		// For example, 1920 × 1080 gives 1.778 / 1.333 ≈ 1.33. The factor multiplies the current
		// scale, so each call compounds.
		float ratio = currentRatio / defaultRatio;
		
		Vector3 vec = transform.localScale;
		vec.x *= ratio;
		
		transform.localScale = vec;
	}
	
}
