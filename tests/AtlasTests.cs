/*
 * Checks atlas lookups, sprite sizing and sprite-sheet animation on the loaded GamePlay scene; the
 * animation tests let time pass with Engine.Run and read the frame shown back from the material's
 * texture offset.
 */
using UnityEngine;
using Xunit;

public class AtlasTests
{
	[Fact]
	public void AtlasGivesItsSizeAndFramesAndZeroForUnknownNames()
	{
		Host.Load();
		BackWork backWork = GameObject.Find("BackWork").GetComponent<BackWork>();
		backWork.ParseAtlasJSONs();
		// The sheet is 256 by 128 pixels; an unknown atlas gives zero size and zero rects, and so
		// does an unknown frame name in a known atlas.
		Assert.Equal(new Vector2(256f, 128f), backWork.GetMetaDataFor("sprites"));
		Assert.Equal(new Rect(64f, 64f, 64f, 64f), backWork.GetRectFor("chicken1", "sprites"));
		Assert.Equal(Vector2.zero, backWork.GetMetaDataFor("other"));
		Assert.Equal(new Rect(0f, 0f, 0f, 0f), backWork.GetRectFor("chicken1", "other"));
		Assert.Equal(new Rect(0f, 0f, 0f, 0f), backWork.GetRectFor("duck", "sprites"));
	}

	[Fact]
	public void SpriteShowsItsFrameWithYFlipped()
	{
		Host.Load();
		GameObject tree = GameObject.Find("Tree");
		Assert.Equal(new Vector2(0f, 0.5f), tree.renderer.sharedMaterial.GetTextureOffset("_MainTex"));
		// A scale of 0.5 by 0.5 on that sheet is a 128 by 64 frame, and at 100 pixels a unit it is
		// 128 / 100 = 1.28 wide and 64 / 100 = 0.64 high.
		Assert.Equal(new Vector2(0.5f, 0.5f), tree.renderer.sharedMaterial.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector3(1.28f, 0.64f, 1f), tree.transform.localScale);
	}

	static int Shown(SpriteSheetAnimation animation)
	{
		// The chicken's frames are a quarter of the sheet wide, so offset x times 4 is the frame's
		// column: an offset of 0.5 reads as frame 2.
		return (int)(animation.renderer.sharedMaterial.GetTextureOffset("_MainTex").x * 4f);
	}

	[Fact]
	public void AnimationStepsAtTheRangesRateAndWrapsInIt()
	{
		Host.Load();
		SpriteSheetAnimation animation = GameObject.Find("Chicken").GetComponent<SpriteSheetAnimation>();
		// Each animation must have its own material, or moving its offset would move the tree's
		// frame too.
		Assert.NotSame(GameObject.Find("Tree").renderer.sharedMaterial, animation.renderer.sharedMaterial);
		Assert.Equal(new Vector2(0.25f, 0.5f), animation.renderer.sharedMaterial.GetTextureScale("_MainTex"));
		animation.SetAnimationIndex(0);
		Engine.Run(0.16f);
		Assert.Equal(1, Shown(animation));
		Engine.Run(0.3f);
		Assert.Equal(0, Shown(animation));

		// Once through the range, then the end frame is held.
		animation.m_bAnimateOnce = true;
		animation.SetAnimationIndex(0);
		Engine.Run(0.26f);
		Assert.Equal(2, Shown(animation));
		Engine.Run(0.3f);
		Assert.False(animation.enableAnimation);
		Assert.Equal(3, Shown(animation));
		animation.ChangeToImageIndex(1);
		Assert.Equal(1, Shown(animation));
		// A range that starts at frame 0 plays through before it stops.
		animation.enableAnimation = true;
		animation.SetAnimationIndex(0);
		Engine.Run(0.26f);
		Assert.True(animation.enableAnimation);
		Assert.Equal(2, Shown(animation));

		animation.m_bAnimateOnce = false;
		animation.enableAnimation = true;
		animation.SetAnimationIndex(1);
		animation.SetAnimationIndex(5);
		Engine.Run(0.1f);
		Assert.Equal(1, Shown(animation));
		Engine.Run(0.2f);
		Assert.Equal(2, Shown(animation));
	}
}
