/*
 * Shows one atlas frame on this object's material by taking its pixel rect and atlas size from
 * BackWork, then setting the main texture offset and scale.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour 
{
	
	public Material material;
	public float scaleDownFactor = 1f;
	
	private Vector2 offset;
	private Vector2 size;
	private Vector2 convertedSize;
	private Vector2 convertedOffset;

	public string atlasFilePath;
	public string imageFileName;
	
	private Vector2 textureAtlasSize;

	private void Start()
	{	
		if (imageFileName.Length > 0)
		{
			doWork();
		}
	}
	
	public void doWork()
	{	
		createOffsetsAndSizes();
		
		renderer.sharedMaterial.SetTextureOffset("_MainTex", convertedOffset);
		renderer.sharedMaterial.SetTextureScale("_MainTex", convertedSize);			
	}
	
	private void createOffsetsAndSizes()
	{
		BackWork backWork = GameObject.Find("BackWork").GetComponent<BackWork>();
		
		textureAtlasSize = backWork.GetMetaDataFor(atlasFilePath);
		Rect frame = backWork.GetRectFor(imageFileName, atlasFilePath);

		offset = new Vector2(frame.x, frame.y);
		size = new Vector2(frame.width, frame.height);

		transform.localScale = new Vector3((size.x) / (scaleDownFactor*100f), (size.y)/ (scaleDownFactor*100f), transform.localScale.z);

		convertedSize = new Vector2(size.x /textureAtlasSize.x, size.y /  textureAtlasSize.y);
		// JSON y counts from the top and UV y from the bottom, so the offset is flipped: a 64-high
		// frame at y 0 in a 256 atlas gives 1 - 0 - 0.25 = 0.75.
		convertedOffset = new Vector2(offset.x / textureAtlasSize.x, 1f - (offset.y/textureAtlasSize.y) - convertedSize.y);
	}
}
