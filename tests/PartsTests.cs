/*
 * Tests single components on small scenes built by hand after Engine.Clear instead of the GamePlay
 * scene: traffic and trains, button textures, the crossing's horn and light, the sound setting,
 * shadowed text, the stats readout and the random helper.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class PartsTests
{
	/// <summary>
	/// Vehicles face along +x, as Euler y 90 turns forward onto x, and the speed starts at zero so
	/// that only the lane's wrapping moves them.
	/// </summary>
	static Lane Road(bool trainTrack, params float[] xs)
	{
		Engine.Clear();
		Lane lane = new GameObject("Road").AddComponent<Lane>();
		lane.m_trainTrack = trainTrack;
		lane.m_speed = 0f;
		foreach (float x in xs)
		{
			GameObject vehicle = new GameObject("Car");
			vehicle.transform.position = new Vector3(x, 0f, 0f);
			vehicle.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			lane.m_vehiclesToRight.Add(vehicle);
		}
		return lane;
	}

	[Fact]
	public void TrafficWrapsTheHeadVehicleSixteenUnitsFromTheNext()
	{
		Lane lane = Road(false, 40f, -35f);
		GameObject head = lane.m_vehiclesToRight[0], tail = lane.m_vehiclesToRight[1];
		for (int i = 0; i < 100 && head.transform.position.x > 0f; i++)
			Engine.Frame();
		// Sent to -40, then back 5 at a time until 16 or more from the tail.
		Assert.Equal(-55f, head.transform.position.x, 3);
		// The wrapped vehicle goes to the back of the list, behind the one it now trails.
		Assert.Equal(new[] { tail, head }, lane.m_vehiclesToRight);
	}

	[Fact]
	public void TrainsMoveAlongTheirForwardAndWrapOnlyPast150()
	{
		Lane track = Road(true, 140f);
		GameObject train = track.m_vehiclesToRight[0];
		track.m_speed = 5f;
		Engine.Run(1.2f);
		// 5 units a second for 1.2 s: 140 + 6 = 146.
		Assert.Equal(146f, train.transform.position.x, 1);
		Engine.Run(2.5f);
		// After 2.5 s more it would be at 158.5, past 150, so it has wrapped round to negative x.
		Assert.True(train.transform.position.x < 0f);
	}

	[Fact]
	public void ButtonShowsPressedTextureWhileHeldAndTogglesOnlyBySetState()
	{
		Engine.Clear();
		GameObject go = new GameObject("Button");
		Material material = go.AddComponent<Renderer>().sharedMaterial = new Material();
		ButtonState button = go.AddComponent<ButtonState>();
		// Texture 1 is shown while up and texture 2 while held.
		Texture2D up = button.m_texture1 = new Texture2D(), down = button.m_texture2 = new Texture2D();
		Engine.Frame();
		Assert.Same(up, material.mainTexture);
		button.TouchDown();
		Assert.True(button.m_bPressed);
		Assert.Same(down, material.mainTexture);
		button.TouchUp();
		Assert.False(button.m_bPressed);
		Assert.Same(up, material.mainTexture);
		button.SetState(2);
		// Without m_isToggle, state 2 does not change the texture.
		Assert.Same(up, material.mainTexture);

		button.m_isToggle = true;
		button.TouchDown();
		// As a toggle, touching down alone leaves texture 1; state 2 shows texture 2 once the
		// touch ends, and state 1 brings texture 1 back.
		Assert.Same(up, material.mainTexture);
		button.SetState(2);
		button.TouchUp();
		Assert.Same(down, material.mainTexture);
		button.SetState(1);
		Assert.Same(up, material.mainTexture);
	}

	static TrainTriggerReciever Crossing(out GameObject train, out GameObject light)
	{
		Engine.Clear();
		GameObject view = new GameObject("Main Camera") { tag = "MainCamera" };
		view.AddComponent<Camera>();
		// The camera looks straight down from 50 above the origin, so the crossing is in view
		// until the camera is moved.
		view.transform.position = new Vector3(0f, 50f, 0f);
		view.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		GameObject warning = new GameObject("TrainTrigger");
		warning.AddComponent<Collider>().isTrigger = true;
		TrainTriggerReciever reciever = warning.AddComponent<TrainTriggerReciever>();
		reciever.m_trainHornAudioClip = new AudioClip { name = "horn" };
		train = reciever.m_train = new GameObject("Train") { tag = "Train" };
		train.AddComponent<Collider>();
		train.AddComponent<Renderer>();
		// The train starts 30 units off, outside the warning trigger, and the frame below starts
		// the receiver with the light off.
		train.transform.position = new Vector3(-30f, 0f, 0f);
		light = new GameObject("Light");
		reciever.m_pointLight = light.AddComponent<Light>();
		light.SetActive(false);
		Engine.Frame();
		return reciever;
	}

	[Fact]
	public void TrainEnteringTheWarningSoundsTheHornAndLightsUpUntilItLeaves()
	{
		SoundManager.SetSoundEnabled(true);
		TrainTriggerReciever reciever = Crossing(out GameObject train, out GameObject light);
		train.transform.position = Vector3.zero;
		Assert.Contains("[audio] play horn", Host.Output(Engine.Frame));
		Assert.True(light.activeSelf);
		train.transform.position = new Vector3(30f, 0f, 0f);
		Engine.Frame();
		Assert.False(light.activeSelf);

		// No horn once the game has ended, nor for a train out of view; the light comes on all the same.
		reciever.m_bGameEnded = true;
		train.transform.position = Vector3.zero;
		Assert.DoesNotContain("horn", Host.Output(Engine.Frame));
		Assert.True(light.activeSelf);
		reciever.m_bGameEnded = false;
		train.transform.position = new Vector3(30f, 0f, 0f);
		Engine.Frame();
		// Moved 500 along z, the camera no longer sees the crossing.
		GameObject.Find("Main Camera").transform.position = new Vector3(0f, 50f, 500f);
		train.transform.position = Vector3.zero;
		Assert.DoesNotContain("horn", Host.Output(Engine.Frame));
	}

	[Fact]
	public void SoundSettingIsKeptAsSoundDisabledAndSilencesTheHorn()
	{
		SoundManager.SetSoundEnabled(false);
		Assert.False(SoundManager.IsSoundEnabled());
		// The setting is kept inverted, as SoundDisabled true for sound off.
		Assert.True(PlayerPrefs.GetBool("SoundDisabled"));
		Crossing(out GameObject train, out GameObject light).m_train.transform.position = Vector3.zero;
		Assert.DoesNotContain("[audio]", Host.Output(Engine.Frame));
		Assert.True(light.activeSelf);
		SoundManager.SetSoundEnabled(true);
		Assert.True(SoundManager.IsSoundEnabled());
		Assert.False(PlayerPrefs.GetBool("SoundDisabled"));
	}

	[Fact]
	public void ShadowedTextShowsOnBothMeshes()
	{
		Engine.Clear();
		GameObject go = new GameObject("Title");
		ShadowedTextMesh shadowed = go.AddComponent<ShadowedTextMesh>();
		shadowed.m_frontTextMesh = go.AddComponent<TextMesh>();
		shadowed.m_shadowTextMesh = new GameObject("Shadow").AddComponent<TextMesh>();
		shadowed.SetText("Best 3");
		Assert.Equal("Best 3", shadowed.m_frontTextMesh.text);
		Assert.Equal("Best 3", shadowed.m_shadowTextMesh.text);
	}

	[Fact]
	public void StatsShowFramesPerSecondAndObjectCountEveryHalfSecond()
	{
		Engine.Clear();
		GameObject go = new GameObject("Stats");
		TextMesh text = go.AddComponent<TextMesh>();
		go.AddComponent<StatsDisplay2>();
		new GameObject("Other");
		Engine.Run(0.4f);
		// Nothing is written before half a second has passed; the count of 2 is the Stats and
		// Other objects.
		Assert.Equal("", text.text);
		Engine.Run(0.2f);
		Assert.Equal("FPS : 50   \nGameObjects : 2", text.text);
	}

	[Fact]
	public void RandomNumberReachesBothBounds()
	{
		// RandomNumber's upper bound is included: 300 draws between 1 and 3 must give 3 as well as
		// 1 and 2.
		int[] picks = Enumerable.Range(0, 300).Select(i => TGUnityUtilities.RandomNumber(1, 3)).ToArray();
		Assert.Equal(new[] { 1, 2, 3 }, picks.Distinct().OrderBy(n => n));
	}
}
