/*
 * Asset describing one drawing: its title, its Resources folder path and its thumbnail sprite
 * name.
 */
using UnityEngine;

public class DrawingData : ScriptableObject 
{
	public string title;
	
	public string path;
	public string thumb;
}
