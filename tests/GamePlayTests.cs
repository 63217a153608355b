/*
 * Plays the GamePlay scene end to end: lanes laid and pooled, the menu and start animation, hops
 * by tap and swipe, the camera, deaths, game over, scores, services, ads, pause and sound. Input
 * goes in by screen position through Host.Tap or Program.Press, time passes with Engine.Run or
 * Engine.Frame, and results are read from the scene, PlayerPrefs or console text captured by
 * Host.Output. Host.Load's callback runs right after the scene is built, so pools, widths or
 * traffic changed there are in place when the lanes are laid.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GamePlayTests
{
	/// <summary>
	/// Sorted by z, so index 0 is the lane nearest the start and each next one lies farther on.
	/// </summary>
	static Lane[] LanesInView()
	{
		return Object.FindObjectsOfType<Lane>().OrderBy(l => l.transform.position.z).ToArray();
	}

	[Fact]
	public void LoadingLaysTheStartLaneAndTwelveLanesWithScores()
	{
		PlayerPrefs.SetInt("BestScore", 7);
		string output = Host.Output(() => Host.Load());
		Lane[] lanes = LanesInView();
		Assert.Equal(12, lanes.Length);
		Assert.Equal(LaneType.kLaneType6, lanes[0].m_type);
		for (int i = 0; i < lanes.Length; i++)
		{
			Assert.Equal(10f * i, lanes[i].transform.position.z, 3);
			// Each lane's kind follows the type of the one before it: after a lane of type
			// kLaneType5 or lower comes a road, after any other comes grass.
			if (i > 0)
				Assert.Equal(lanes[i - 1].m_type <= LaneType.kLaneType5 ? "RoadLane" : "GrassLane", lanes[i].name);
		}
		Assert.StartsWith("Score: 0 | Best: 7", Program.Screen());
		Assert.Contains("[services] +1 button enabled True", output);
		// Signed in once per process, not again on a new load.
		Assert.DoesNotContain("sign in", Host.Output(() => Host.Load()));
	}

	[Fact]
	public void LanesSitEdgeToEdgeByTheirWidths()
	{
		Host.Load(gc =>
		{
			foreach (Lane lane in gc.m_grassLanes.Concat(gc.m_roadLanes).Select(l => l.GetComponent<Lane>()))
				lane.m_width = lane.m_type == LaneType.kLaneType6 && lane.name == "GrassLane" ? 4f : 6f;
		});
		// Each lane sits half its own width past the previous lane's far edge: the start lane, 4
		// wide, at 0, then 0 + 2 + 3 = 5, 5 + 3 + 3 = 11 and 11 + 3 + 3 = 17.
		Assert.Equal(new[] { 0f, 5f, 11f, 17f }, LanesInView().Take(4).Select(l => l.transform.position.z));
	}

	[Fact]
	public void LanesFarBehindGoBackToTheirPoolAndTheViewIsRefilled()
	{
		GameController gc = Host.Load();
		Lane[] lanes = LanesInView();
		Transform player = gc.m_player.transform;
		player.position = new Vector3(0f, 0f, 30f);
		gc.OnPlayerJumped();
		Assert.True(lanes[0].gameObject.activeSelf);
		player.position = new Vector3(0f, 0f, 50f);
		gc.OnPlayerJumped();
		gc.OnPlayerJumped();
		// Back in the grass pool, or already taken from it again for the far end.
		Assert.True(gc.m_grassLanes.Contains(lanes[1].gameObject) || lanes[1].transform.position.z > 100f);
		Assert.Equal(12, LanesInView().Length);
		// At z 50 the first two lanes have gone and fresh ones fill the far end, so the count
		// stays 12 and the old third lane now leads.
		Assert.Equal(lanes[2], LanesInView()[0]);
	}

	[Fact]
	public void MenuShowsOnANormalLaunchAndNotAfterReplay()
	{
		PlayerPrefs.SetBool("MenuMode", true);
		Assert.True(Host.Load().m_menuGO.activeSelf);
		PlayerPrefs.SetBool("MenuMode", false);
		Assert.False(Host.Load().m_menuGO.activeSelf);
		// Loading with MenuMode off skips the menu once and sets the flag back, so only the launch
		// right after a replay hides the menu.
		Assert.True(PlayerPrefs.GetBool("MenuMode"));
	}

	[Fact]
	public void FirstTapPlaysTheStartAnimationThenStartsTheRun()
	{
		GameController gc = Host.Load();
		Animator animator = gc.m_player.GetComponent<Animator>();
		Host.Tap(160f, 240f);
		// The first tap only starts the start animation: state 1, the menu still up and the player
		// still at 0.
		Assert.Equal(1, animator.GetInteger("State"));
		Assert.True(gc.m_menuGO.activeSelf);
		float cameraZ = Camera.main.transform.position.z;
		// After 0.32 s the animation is over: the animator is off, its state back to 0, the menu
		// gone and the player not yet moved.
		Engine.Run(0.32f);
		Assert.False(animator.enabled);
		Assert.Equal(0, animator.GetInteger("State"));
		Assert.False(gc.m_menuGO.activeSelf);
		Assert.Equal(0f, gc.m_player.transform.position.z);
		Engine.Run(0.5f);
		Assert.True(Camera.main.transform.position.z > cameraZ);
	}

	[Fact]
	public void TapHopsForwardAndCountsTheScoreWithOneHighScoreSound()
	{
		PlayerPrefs.SetInt("BestScore", 0);
		GameController gc = Host.Load();
		Host.StartRun();
		string output = Host.Output(() => { Host.Tap(160f, 240f); Engine.Run(1f); });
		Assert.Equal(10f, gc.m_player.transform.position.z, 3);
		Assert.Equal("Score: 1", gc.m_scoreTM.text);
		Assert.Contains("[audio] play highscore", output);
		// The sound plays once, when the best is first passed, not on each later jump.
		Assert.DoesNotContain("highscore", Host.Output(gc.OnPlayerJumped));
		Assert.Equal("Score: 2", gc.m_scoreTM.text);
	}

	[Fact]
	public void NoHighScoreSoundBeforeTheBestIsPassed()
	{
		PlayerPrefs.SetInt("BestScore", 5);
		GameController gc = Host.Load();
		Assert.DoesNotContain("highscore", Host.Output(gc.OnPlayerJumped));
	}

	[Fact]
	public void QuickSwipeDownHopsBack()
	{
		GameController gc = Host.Load();
		Host.StartRun();
		Program.Press(160f, 300f, 160f, 200f);
		Engine.Run(1f);
		Assert.Equal(-10f, gc.m_player.transform.position.z, 3);
	}

	// Stops the traffic, for tests that hop onto a road.
	static void StillTraffic(GameController gc)
	{
		foreach (GameObject road in gc.m_roadLanes)
			road.GetComponent<Lane>().m_speed = 0f;
	}

	[Fact]
	public void SlowOrShortSwipesHopForward()
	{
		GameController gc = Host.Load(StillTraffic);
		Host.StartRun();
		Input.mousePosition = new Vector3(160f, 300f, 0f);
		Input.mouseDown = true;
		// Held for 0.3 s before release, too slow to count as a swipe, so it hops forward like a
		// tap.
		Engine.Run(0.3f);
		Input.mousePosition = new Vector3(160f, 200f, 0f);
		Input.mouseUp = true;
		Engine.Run(1f);
		Assert.Equal(10f, gc.m_player.transform.position.z, 3);
		Program.Press(160f, 300f, 160f, 270f);
		Engine.Run(1f);
		Assert.Equal(20f, gc.m_player.transform.position.z, 3);
	}

	[Fact]
	public void CameraSpeedsUpWhileThePlayerIsAheadThenSettles()
	{
		GameController gc = Host.Load();
		Host.StartRun();
		Transform view = Camera.main.transform;
		float z = view.position.z;
		Host.Tap(160f, 240f);
		Engine.Run(1f);
		// While the player is ahead after the hop the camera gains more than 2 units in a second;
		// once caught up it moves m_cameraSpeed per second, measured over one frame.
		Assert.True(view.position.z - z > 2f);
		Engine.Run(3f);
		z = view.position.z;
		Engine.Frame();
		Assert.Equal(gc.m_cameraSpeed * Time.deltaTime, view.position.z - z, 3);
	}

	// Takes a vehicle out of its road's traffic.
	static GameObject Vehicle(GameController gc, int road)
	{
		Lane lane = gc.m_roadLanes[road].GetComponent<Lane>();
		GameObject vehicle = lane.m_vehiclesToRight[0];
		lane.m_vehiclesToRight.RemoveAt(0);
		return vehicle;
	}

	// Takes a thing from the scene, pooled or in view, to where the player stands.
	static void OntoPlayer(GameController gc, GameObject thing)
	{
		thing.transform.parent = null;
		thing.transform.position = gc.m_player.transform.position;
	}

	static void Died(GameController gc)
	{
		// The player vanishes and the explosion shows at once; the game-over screen waits 1.1 s.
		Assert.False(gc.m_player.activeSelf);
		Assert.True(gc.m_explodeGOsParent.activeSelf);
		Engine.Run(1.1f);
		Assert.True(gc.m_gameOverScreen.activeSelf);
	}

	[Fact]
	public void CarMeetingThePlayerEndsTheRunWithAnExplosionWhereItDied()
	{
		GameObject car = null;
		GameController gc = Host.Load(g => car = Vehicle(g, 0));
		Host.StartRun();
		Host.Tap(160f, 240f);
		Engine.Run(1f);
		OntoPlayer(gc, car);
		Assert.Contains("[audio] play hit", Host.Output(Engine.Frame));
		// The explosion is put where the player died, 10 units on after one hop, and its pieces
		// then fly outward from that centre.
		Assert.Equal(10f, gc.m_explodeGOsParent.transform.position.z, 3);
		Transform piece = gc.m_explodeGOsParent.GetComponentsInChildren<Rigidbody>()[1].transform;
		Vector3 start = piece.position;
		Died(gc);
		Assert.True(Vector3.Distance(piece.position, gc.m_explodeGOsParent.transform.position) > Vector3.Distance(start, gc.m_explodeGOsParent.transform.position));
	}

	[Fact]
	public void SolidTruckHitEndsTheRun()
	{
		GameObject truck = null;
		GameController gc = Host.Load(g => truck = Vehicle(g, 2));
		Host.StartRun();
		// With the trigger turned off the truck meets the player as a solid collider, and the hit
		// is logged as Hit Truck.
		truck.GetComponent<Collider>().isTrigger = false;
		OntoPlayer(gc, truck);
		Assert.Contains("Hit Truck", Host.Output(Engine.Frame));
		Died(gc);
	}

	[Fact]
	public void PlayerEnteringAHazardEndsTheRun()
	{
		GameObject hazard = null;
		GameController gc = Host.Load(g => hazard = g.m_grassLanes[1].GetComponentsInChildren<PlayerEnteredTrigger>()[0].gameObject);
		Host.StartRun();
		OntoPlayer(gc, hazard);
		Engine.Frame();
		Died(gc);
	}

	[Fact]
	public void GameOverSavesTheScoresSilencesTrainsThenShowsTheScreenAndTheAd()
	{
		PlayerPrefs.SetInt("BestScore", 0);
		// Only the train track as a road, so that it is in view; the lanes end just past it.
		GameController gc = Host.Load(g => g.m_roadLanes.RemoveAll(l => !l.GetComponent<Lane>().m_trainTrack));
		Host.StartRun();
		// The run has started, so this tap hops forward for a score of 1; the tap at 224, 448 then
		// ends the run at once.
		Host.Tap(60f, 90f);
		Engine.Run(1f);
		Host.Tap(224f, 448f);
		// Both scores are saved and the train receiver is told the game ended as soon as the run
		// ends, but the screen only appears 1.1 s later.
		Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("Score", 0));
		Assert.True(Object.FindObjectsOfType<TrainTriggerReciever>().Single().m_bGameEnded);
		Assert.False(gc.m_gameOverScreen.activeSelf);
		string output = Host.Output(() => Engine.Run(1.1f));
		Assert.Equal("Score   1 | Best   1", Program.Screen().Split(" | FPS")[0]);
		Assert.Contains("[services] post score 1 to leaderboard 0", output);
		Assert.DoesNotContain("[ads]", output);
		Assert.Contains("[ads] show interstitial", Host.Output(() => Engine.Run(0.5f)));
		// The ad holds the screen's input until it is closed.
		Assert.DoesNotContain("share", Host.Output(() => Host.Tap(80f, 160f)));
		Engine.Run(1.1f);
		Assert.Contains("share", Host.Output(() => Host.Tap(80f, 160f)));
	}

	[Fact]
	public void BestScoreIsWrittenOnlyWhenBeaten()
	{
		PlayerPrefs.SetInt("BestScore", 5);
		Host.Load();
		Host.StartRun();
		Host.Tap(224f, 448f);
		Engine.Run(1.1f);
		Assert.Equal(5, PlayerPrefs.GetInt("BestScore", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("Score", 1));
		Assert.StartsWith("Score   0 | Best   5", Program.Screen());
	}

	[Fact]
	public void GameOverButtonsReachTheServicesAndReplayReloadsWithoutTheMenu()
	{
		PlayerPrefs.SetBool("MenuMode", true);
		GameController gc = Host.Load();
		Host.Tap(224f, 448f);
		Engine.Run(3f);
		Assert.Contains("[services] share", Host.Output(() => Host.Tap(80f, 160f)));
		Assert.Contains("[services] open store rating", Host.Output(() => Host.Tap(160f, 160f)));
		Assert.DoesNotContain("[services]", Host.Output(() => Host.Tap(240f, 160f)));
		Assert.Contains("[services] show leaderboard 0", Host.Output(() => Host.Tap(160f, 80f)));
		// Tapping 160, 240 replays: the next frame holds a new scene with a new controller, no
		// menu, and MenuMode set back to true.
		Host.Tap(160f, 240f);
		Engine.Frame();
		GameController replayed = Host.Controller();
		Assert.NotSame(gc, replayed);
		Assert.False(replayed.m_menuGO.activeSelf);
		Assert.True(PlayerPrefs.GetBool("MenuMode"));
	}

	[Fact]
	public void PauseStopsInputUntilCloseButtonOrEscape()
	{
		GameController gc = Host.Load(StillTraffic);
		Host.StartRun();
		Host.Tap(288f, 448f);
		Assert.NotNull(GameObject.Find("PauseScreen"));
		// The pause screen swallows taps: a tap on the field during the next second leaves the
		// player at z 0.
		Host.Tap(60f, 240f);
		Engine.Run(1f);
		Assert.Equal(0f, gc.m_player.transform.position.z);
		// This tap hits the close button; the screen is gone 0.2 s later and a tap hops again.
		Host.Tap(160f, 300f);
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("PauseScreen"));
		Host.Tap(160f, 240f);
		Engine.Run(1f);
		Assert.Equal(10f, gc.m_player.transform.position.z, 3);

		Host.Tap(288f, 448f);
		Input.escape = true;
		Engine.Frame();
		Assert.Null(GameObject.Find("PauseScreen"));
		Host.Tap(60f, 240f);
		Engine.Run(1f);
		Assert.Equal(20f, gc.m_player.transform.position.z, 3);
	}

	[Fact]
	public void ButtonReleasedOffItselfDoesNothing()
	{
		Host.Load();
		// Pressed on the pause button but released in the middle of the screen: no pause, and the
		// button is not left pressed.
		Program.Press(288f, 448f, 160f, 240f);
		Assert.Null(GameObject.Find("PauseScreen"));
		Assert.False(GameObject.Find("PauseButton").GetComponent<ButtonState>().m_bPressed);
	}

	[Fact]
	public void BackgroundSoundFollowsTheSoundSettingAndNothingPlaysWhileOff()
	{
		GameController gc = Host.Load();
		AudioSource background = gc.GetComponent<AudioSource>();
		SoundManager.SetSoundEnabled(false);
		// The background follows the setting only when WorkOnBackgroundSounds is called; with
		// sound off nothing plays, not even for the start of a run and a hop.
		gc.WorkOnBackgroundSounds();
		Assert.False(background.isPlaying);
		Assert.DoesNotContain("[audio] play", Host.Output(() => { Host.StartRun(); Host.Tap(160f, 240f); Engine.Run(1f); }));
		SoundManager.SetSoundEnabled(true);
		Assert.Contains("[audio] play background", Host.Output(gc.WorkOnBackgroundSounds));
		Assert.True(background.isPlaying);
	}

	[Fact]
	public void QuittingEndsTheSessionLog()
	{
		Host.Load();
		Assert.Contains("[services] end session log", Host.Output(Engine.Quit));
	}
}
