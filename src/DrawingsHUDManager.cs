using UnityEngine;

public class DrawingsHUDManager : MonoBehaviour
{
	
	Collection currentCollection;
	public ColoringManager coloringManager;
	private UISprite[] drawings;
	
	
	void Start()
	{
		// Starts on the collection attached to this object.
		SelectCollection(gameObject);
	}
	
	public void SelectCollection(GameObject _sender)
	{
		// Frees assets nothing references any more, such as the previous drawing's textures.
		Resources.UnloadUnusedAssets();
		
		currentCollection = _sender.GetComponent<Collection>();
		
		// Thumbnail sprites are found by tag once and then reused for every collection.
		if(drawings == null)
		{
			GameObject[] drawingsGO = GameObject.FindGameObjectsWithTag("thumbnail");
			drawings = new UISprite[drawingsGO.Length];
			
			for(int i = 0; i < drawingsGO.Length ; i++)
			{
				drawings[i] = drawingsGO[i].GetComponent<UISprite>();
			}
		}
		
		currentCollection.Populate(drawings);
	}
	
	public void SelectDrawings(GameObject _sender)
	{
		Resources.UnloadUnusedAssets();
		
		for(int i = 0; i <= drawings.Length-1; i++)
		{
			// Thumbnail slot i opens drawing i of the current collection. A slot past the collection's
			// drawings only keeps an old sprite and opens nothing.
			if(drawings[i].gameObject == _sender && i < currentCollection.data.drawings.Length)
			{
				coloringManager.GeneratePicture(currentCollection.data.drawings[i].path);
				break;
			}
		}
	}
}
