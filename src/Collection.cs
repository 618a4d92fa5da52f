/*
 * Shows a collection's cover sprite from its data and copies the drawings' thumbnail names into a
 * given set of UI sprites.
 */
using UnityEngine;

public class Collection : MonoBehaviour
{
	
	public DrawingCollectionData data;
	
	void Awake()
	{
		UISprite sprite;
		
		sprite = gameObject.GetComponentInChildren<UISprite>();
		sprite.spriteName = data.spriteName;
	}
	
	public void Populate(UISprite[] _images)
	{
		// Stops at the shorter array; surplus images keep their previous sprite.
		for(int i = 0 ; i < _images.Length && i < data.drawings.Length ; i++ )
		{
			_images[i].spriteName = data.drawings[i].thumb;
		}
	}
}
