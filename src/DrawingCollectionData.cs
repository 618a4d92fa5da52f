/*
 * Asset describing one drawing collection: its title, cover sprite, id and drawings.
 */
using UnityEngine;

public class DrawingCollectionData : ScriptableObject 
{
	public string title;
	public string spriteName;
	public int id;
	public DrawingData[] drawings;
	
}
