/*
 * Animates a sprite from a texture atlas. It precomputes a UV offset and scale for each name in
 * imageFileName, using frame rects and the atlas size from BackWork, then switches the material's
 * main texture offset and scale. The active entry of m_animationIndexRanges sets the start frame,
 * end frame and rate. While enableAnimation is set, Update steps through that range, timed from
 * the last SetAnimationIndex call. ChangeToImageIndex sets a frame directly. Start first gives the
 * renderer its own copy of the material, so the later sharedMaterial writes go to that copy.
 */
using UnityEngine;
using System.Collections;

public class SpriteSheetAnimation : MonoBehaviour 
{
    public Material material;
    public float scaleDownFactor = 1f;

    private Vector2 offset;
    private Vector2 size;

    /// <summary>
    /// Entry i in both lists matches imageFileName[i], and frame numbers in the ranges index these
    /// lists directly.
    /// </summary>
    private ArrayList convertedSizes = new ArrayList();
    private ArrayList convertedOffsets = new ArrayList();
    
    
    public string atlasFilePath;
    public string[] imageFileName;

    public bool enableAnimation;
    public int fps;

    
    //Ranges for the animations: x = start frame, y = end frame, z = fps
    public bool m_BSliding = false;
    public Vector3[] m_animationIndexRanges;
    public bool m_bAnimateOnce = false;
    private int m_currentAnimationIndex;
    private float m_timeForLastChange;
    private int m_nTimes = 0;

    private Vector2 textureAtlasSize;

    /// <summary>
    /// -1 means no frame has been shown yet, so the next computed frame is not skipped as a repeat.
    /// </summary>
    private int lastFrameIndex = -1;
    private void Start()
    {
        if (imageFileName.Length > 0)
        {
            Material mat = new Material(material);
            gameObject.renderer.material = mat;
            doWork();
        }
        // Starts range 0, with its clock set at Start time.
        SetAnimationIndex(0);
    }
    private void Update()
    {
        if (enableAnimation)
        {
            changeToNextImage();
        }
    }

    public void doWork()
    {
        createOffsetsAndSizes();

        renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2)convertedOffsets[0]);
        renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2)convertedSizes[0]);
    }

    private void createOffsetsAndSizes()
    {
        BackWork backWork = GameObject.Find("BackWork").GetComponent<BackWork>();

        textureAtlasSize = backWork.GetMetaDataFor(atlasFilePath);

        for (int i = 0; i < imageFileName.Length; i++)
        {
            Rect frame = backWork.GetRectFor(imageFileName[i], atlasFilePath);

            //Have to spread some out here, since we need information for multiple images for the animations
            offset = new Vector2(frame.x, frame.y);
            size = new Vector2(frame.width, frame.height);

            // Scale is set from each frame in turn, so the last frame's size is the one that
            // remains.
            transform.localScale = new Vector3((size.x) / (scaleDownFactor * 100f), (size.y) / (scaleDownFactor * 100f), transform.localScale.z);
            Vector2 currentConvertedSize = new Vector2(size.x / textureAtlasSize.x, size.y / textureAtlasSize.y);
            Vector2 currentConvertedOffset = new Vector2(offset.x / textureAtlasSize.x, 1f - (offset.y / textureAtlasSize.y) - currentConvertedSize.y);
        
            convertedSizes.Add(currentConvertedSize);
            convertedOffsets.Add(currentConvertedOffset);
        }
    }

    private void changeToNextImage()
    {
        // Frames elapsed since the range began, from elapsed seconds times the range's z rate: 0.5
        // s at z 8 gives 4.
        int currentIndex = (int)((Time.time - m_timeForLastChange) * m_animationIndexRanges[m_currentAnimationIndex].z);
        
        // Wraps within the range length y + 1 - x: for x 2 and y 5 the length is 4, so 4 becomes
        // 0, which is frame 2 after x is added. An empty or inverted range stays on its start
        // frame.
        if((m_animationIndexRanges[m_currentAnimationIndex].y + 1) - (m_animationIndexRanges[m_currentAnimationIndex].x) > 0)
        {
            currentIndex %= (int)((m_animationIndexRanges[m_currentAnimationIndex].y + 1) - (m_animationIndexRanges[m_currentAnimationIndex].x));
        }
        else
        {
            currentIndex = 0;
        }
        currentIndex += (int)m_animationIndexRanges[m_currentAnimationIndex].x;
        
        // A frame equal to the last one is not re-applied, which also keeps m_nTimes from counting
        // the same showing twice.
        if (lastFrameIndex == currentIndex)
        {
            return;
        }
        
        lastFrameIndex = currentIndex;
        
        // Counts showings of absolute frame 0, which happen only in a range containing 0; the
        // first showing right after SetAnimationIndex makes the count 1.
        if (currentIndex == 0)
        {
            m_nTimes++;
        }
        
        // With m_bAnimateOnce, the second count (frame 0 again after the range wraps) stops
        // animating and holds the range's end frame.
        if (m_bAnimateOnce && m_nTimes >= 2)
        {
            enableAnimation = false;
            currentIndex = (int)m_animationIndexRanges[m_currentAnimationIndex].y;       
        }
        
        // Offset and scale are read from the lists built in createOffsetsAndSizes, indexed by
        // absolute frame number.
        renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2)convertedOffsets[currentIndex]);
        renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2)convertedSizes[currentIndex]);
    }

    /// <summary>
    /// Sets a frame without changing the running range; while enableAnimation is on, the next
    /// Update may replace it.
    /// </summary>
    public void ChangeToImageIndex(int index)
    {
        if (lastFrameIndex == index)
        {
            return;
        }

        lastFrameIndex = index;

        renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2)convertedOffsets[index]);
        renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2)convertedSizes[index]);
    }

    /// <summary>
    /// Indexes outside m_animationIndexRanges are ignored. A valid one restarts the clock, count
    /// and last shown frame, so the range begins at its first frame.
    /// </summary>
    public void SetAnimationIndex(int index)
    {
        if (index < m_animationIndexRanges.Length)
        {
            m_currentAnimationIndex = index;
            m_timeForLastChange = Time.time;
            m_nTimes = 0;
            lastFrameIndex = -1;
        }
    }
}
