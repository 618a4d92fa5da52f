using UnityEngine;

public class DrawingsHUDManager : MonoBehaviour
{
	
	Collection currentCollection;
	public ColoringManager coloringManager;
	private UISprite[] thumbnails;
	
	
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
		if(thumbnails == null)
		{
			GameObject[] thumbnailObjects = GameObject.FindGameObjectsWithTag("thumbnail");
			thumbnails = new UISprite[thumbnailObjects.Length];
			
			for(int i = 0; i < thumbnailObjects.Length ; i++)
			{
				thumbnails[i] = thumbnailObjects[i].GetComponent<UISprite>();
			}
		}
		
		currentCollection.Populate(thumbnails);
	}
	
	public void SelectDrawings(GameObject _sender)
	{
		Resources.UnloadUnusedAssets();
		
		for(int i = 0; i <= thumbnails.Length-1; i++)
		{
			// Thumbnail slot i opens drawing i of the current collection. A slot past the collection's
			// drawings only keeps an old sprite and opens nothing.
			if(thumbnails[i].gameObject == _sender && i < currentCollection.data.drawings.Length)
			{
				coloringManager.GeneratePicture(currentCollection.data.drawings[i].path);
				break;
			}
		}
	}
}
