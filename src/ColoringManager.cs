/*
 * Runs a tap-to-fill colouring page. An area texture marks the regions by colour, and a separate
 * paint texture receives the fill. A tap reads the area colour under the pointer, then paints or
 * clears every pixel of that colour. Brush, eraser and sticker modes switch the tap collider, and
 * GeneratePicture loads a new picture and wipes the paint and stickers.
 */
using UnityEngine;

public class ColoringManager : MonoBehaviour
{
	//paint management
	public Color ignoredColor;
	public GameObject pictureArea;
	public UITexture pictureOutline;
	public UITexture picturePaint;
	public GameObject circleOfSelection;
	private Camera mainCamera;
	/// <summary>
	/// Draw or Erase enable tap colouring; Stick turns the colouring collider off every frame.
	/// </summary>
	private ActionList actionOnClick;
	
	[SerializeField]
	private AudioClip drawSound;
	
	[SerializeField]
	private AudioClip gumSound;
	
	[SerializeField]
	private MeshCollider coloringCollider;
	
	[SerializeField]
	private Transform stickerFolder;
	
	private bool isPaused;
	
	
	
	void Awake()
	{
		init();
	}

	private Color brushColor = Color.black;
	


	void Update()
	{
		// The collider is re-enabled every frame outside pause and sticker mode, overriding the
		// setters.
		if(!isPaused && actionOnClick != ActionList.Stick)
		{
			coloringCollider.enabled = true;
			InputControl();
		}
		else
		{
			coloringCollider.enabled = false;
		}
		
	}
	
	void InputControl()
	{
		if(Input.GetMouseButtonDown(0) && (actionOnClick == ActionList.Draw || actionOnClick == ActionList.Erase))
		{
			ColorTheArea();
		}
	}
	
	public void pause()
	{
		
		isPaused = !isPaused;
	}
	public void init()
	{
		mainCamera = Camera.allCameras[0];
		// Transparent black marks area pixels that belong to no fillable region; tapping one
		// clears instead of painting.
		ignoredColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		
		isPaused = false;
	}
	
	public void GeneratePicture(string resourcesFolderName)
	{
		init();
		
		pictureOutline.mainTexture = Resources.Load(resourcesFolderName+"piece_outline") as Texture2D;
		Debug.Log(resourcesFolderName+"piece_outline");
		pictureArea.renderer.materials[0].mainTexture = Resources.Load(resourcesFolderName + "piece_area") as Texture2D;
		// The paint texture gets half the outline's width and height, is created blank, and is
		// then cleared by ResetColors.
		picturePaint.material.mainTexture = new Texture2D(pictureOutline.mainTexture.width / 2, pictureOutline.mainTexture.height / 2, TextureFormat.ARGB4444, false);
		
		
		ResetColors();
		ResetStickers();
	}
	
	public void ColorTheArea()
	{
		// Scans every ray hit, acts only on the picture area, and stops after the first match.
		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.gameObject == pictureArea)
			{
				Renderer renderer = hit.collider.renderer;
				Texture2D _tex = renderer.material.mainTexture as Texture2D;
				Vector2 _pixelToColor = hit.textureCoord;
				// Converts the hit's UV coordinates, 0 to 1, into pixel coordinates; for example,
				// UV 0.5 on a 512-wide texture gives x 256.
				_pixelToColor = new Vector2(_pixelToColor.x * _tex.width, _pixelToColor.y * _tex.height);
				Color txcolor = _tex.GetPixel((int)_pixelToColor.x, (int)_pixelToColor.y);
				
				
				if(actionOnClick == ActionList.Erase || txcolor == ignoredColor)
				{
					ImageColoration(txcolor, Color.clear);
					NGUITools.PlaySound(gumSound, 1.0f, 1.0f);
					
				}
				else if(actionOnClick == ActionList.Draw && txcolor != ignoredColor)
				{
					// Palette colours may carry alpha, so the fill is forced opaque.
					brushColor.a = 1.0f;
					ImageColoration(txcolor, brushColor);
					NGUITools.PlaySound(drawSound, 1.0f, 1.0f);
				}
				break;
			}
		}
	}
	
	public void ImageColoration(Color _colorTested, Color _brushColor)
	{
		// Pixels are matched by array index between the area texture and the paint texture, so
		// every area pixel equal to the tapped colour sets the paint pixel at the same index.
		Color[] pix = (pictureArea.renderer.material.mainTexture as Texture2D).GetPixels();
		Texture2D _paint = picturePaint.material.mainTexture as Texture2D;
		Color[] pixPaint = _paint.GetPixels();
		
		
		for(var p = 0; p<pix.Length; p++)
		{
			if(_colorTested == pix[p])
			{
				pixPaint[p] = _brushColor;
			}
		}
		
		_paint.SetPixels(pixPaint);
		// Apply uploads the edited pixels; without it the change stays invisible.
		_paint.Apply();
		
	}
	
	public void ResetColors()
	{
		Texture2D _paint = picturePaint.material.mainTexture as Texture2D;
		
		Color[] pixPaint = _paint.GetPixels();
		
		
		for(var p = 0; p<pixPaint.Length; p++)
		{
			pixPaint[p] = Color.clear; 
		}
		
		_paint.SetPixels(pixPaint);
		_paint.Apply();
	}
	
	public void ResetStickers()
	{
		// Destroy takes effect at the end of the frame, so children are still present while the
		// loop runs.
		foreach(Transform _trans in stickerFolder)
		Destroy(_trans.gameObject);
	}
	
	//Function call by the Color Picker
	public void PickUpColor(GameObject _sender)
	{
		brushColor = _sender.GetComponent<ColorPickerData>().color;
		// Moves the selection ring onto the chosen swatch.
		circleOfSelection.transform.position = _sender.transform.position;
	}
	
	//Following functions call by the button "Brush", "Gum", and "Stickers"
	public void SetActionToDraw()
	{
		actionOnClick = ActionList.Draw;
		coloringCollider.enabled = true;
	}
	
	public void SetActionToErase()
	{
		actionOnClick = ActionList.Erase;
		coloringCollider.enabled = true;
	}
	
	public void SetActionToStick()
	{
		actionOnClick = ActionList.Stick;
		coloringCollider.enabled = false;
	}
}
