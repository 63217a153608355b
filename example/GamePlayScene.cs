// The GamePlay scene, built in code since scenes are not written as files: the first commit's
// components on the plainest objects, with blank textures and clips named after their use.
// A camera looks down on the field (x across, z ahead) from y = 50; the UI rides along as its children.
using UnityEngine;

/// <summary>
/// Build creates the whole scene in one call; the helpers only create and place objects, and Build
/// wires their results into the scripts' fields and lists.
/// </summary>
public static class GamePlayScene
{
	static readonly Vector3 One = new Vector3(1f, 1f, 1f);

	static GameObject Make(string name, string tag, Transform parent, Vector3 offset, Vector3 scale)
	{
		GameObject go = new GameObject(name) { tag = tag };
		// The offset is added to the parent's current world position, with no rotation or scale
		// applied: a camera child at (0, 50, 40) with offset (-30, -5, 55) lands at (-30, 45, 95).
		go.transform.position = (parent == null ? Vector3.zero : parent.position) + offset;
		go.transform.localScale = scale;
		go.transform.parent = parent;
		return go;
	}

	static GameObject Box(string name, string tag, Transform parent, Vector3 offset, Vector3 scale, bool trigger)
	{
		GameObject go = Make(name, tag, parent, offset, scale);
		// The collider box is the object's localScale. Trigger boxes get trigger messages, while
		// solid boxes are reported to a moving CharacterController through
		// OnControllerColliderHit.
		go.AddComponent<Collider>().isTrigger = trigger;
		return go;
	}

	static GameObject Button(string name, Transform parent, Vector3 offset)
	{
		// A solid box one unit thick, which a ray cast down from the camera can hit.
		GameObject go = Box(name, "Button", parent, offset, new Vector3(8f, 1f, 8f), false);
		go.AddComponent<Renderer>().sharedMaterial = new Material { name = name };
		ButtonState state = go.AddComponent<ButtonState>();
		state.m_texture1 = new Texture2D { name = name + " up" };
		state.m_texture2 = new Texture2D { name = name + " down" };
		return go;
	}

	static TextMesh Text(string name, Transform parent, Vector3 offset, string text = "")
	{
		// Program's Screen prints every active text mesh whose text is not empty, so a mesh left
		// at "" stays off the screen line until a script fills it.
		TextMesh mesh = Make(name, "Untagged", parent, offset, One).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	// A lane 10 units deep, its collider just below the ground plane; pooled lanes start hidden.
	static Lane MakeLane(GameController gc, LaneType type, bool road)
	{
		GameObject go = Box(road ? "RoadLane" : "GrassLane", "Untagged", null, new Vector3(0f, -1f, 0f), new Vector3(200f, 1f, 10f), false);
		Lane lane = go.AddComponent<Lane>();
		lane.m_type = type;
		lane.m_width = 10f;
		(road ? gc.m_roadLanes : gc.m_grassLanes).Add(go);
		// The lane is hidden before any frame runs, so the Awake and OnEnable of the Lane script,
		// and of everything under the lane, wait until it is shown.
		go.SetActive(false);
		return lane;
	}

	static GameObject Vehicle(Lane lane, string tag, float x, Vector3 scale, bool toRight)
	{
		// The lane sits at y -1, so an offset of y 1 puts the vehicle on the ground: (0, -1, 0)
		// plus (x, 1, 0) gives (x, 0, 0).
		GameObject go = Box(tag, tag, lane.transform, new Vector3(x, 1f, 0f), scale, true);
		go.transform.rotation = Quaternion.Euler(0f, toRight ? 90f : -90f, 0f);
		(toRight ? lane.m_vehiclesToRight : lane.m_vehiclesToLeft).Add(go);
		return go;
	}

	public static void Build()
	{
		// The camera looks straight down with 320 by 480 pixels at 0.25 units each, so the view
		// covers x -40 to 40 and z -20 to 100; every UI offset below stays inside it.
		GameObject cameraGO = Make("Main Camera", "MainCamera", null, new Vector3(0f, 50f, 40f), One);
		cameraGO.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		cameraGO.AddComponent<Camera>();
		Transform view = cameraGO.transform;

		// Tagged so it can be found with FindGameObjectWithTag, as Program does for its sound
		// command.
		GameController gc = Make("GameController", "GameController", null, Vector3.zero, One).AddComponent<GameController>();
		gc.gameObject.AddComponent<AudioSource>().clip = Clip("background");
		gc.m_fullScreenController = gc.gameObject.AddComponent<FullScreenAdController>();
		gc.m_buttonAudioClip = Clip("button");
		gc.m_highScoreAudioClip = Clip("highscore");
		gc.m_scoreTM = Text("Score", view, new Vector3(-30f, -5f, 55f));
		gc.m_bestScoreTM = Text("Best", view, new Vector3(-30f, -5f, 50f));
		Button("PauseButton", view, new Vector3(32f, -5f, 52f));
		Button("GameOverButton", view, new Vector3(16f, -5f, 52f));
		// This lands at y 50 - 50 = 0 and z 40 - 60 = -20: a trigger bar on the ground along the
		// view's lower edge, moving with the camera.
		Box("GameEndBackTrigger", "GameEndBackTrigger", view, new Vector3(0f, -50f, -60f), new Vector3(200f, 2f, 2f), true);
		gc.m_menuGO = Make("Menu", "MenuController", view, new Vector3(0f, -5f, 10f), One);
		gc.m_menuGO.AddComponent<MenuController>();
		gc.m_menuGO.AddComponent<TextMesh>().text = "Tap to play";

		GameObject gameOver = Make("GameOverScreen", "Untagged", view, new Vector3(0f, -8f, 0f), One);
		GameOverController goc = gameOver.AddComponent<GameOverController>();
		goc.m_buttonAudioClip = gc.m_buttonAudioClip;
		goc.m_scoreTM = Text("GameOverScore", gameOver.transform, new Vector3(0f, 0f, 20f));
		goc.m_bestScoreTM = Text("GameOverBest", gameOver.transform, new Vector3(0f, 0f, 15f));
		Button("ReplayButton", gameOver.transform, Vector3.zero);
		Button("ShareButton", gameOver.transform, new Vector3(-20f, 0f, -20f));
		Button("RateButton", gameOver.transform, new Vector3(0f, 0f, -20f));
		Button("HelpButton", gameOver.transform, new Vector3(20f, 0f, -20f));
		Button("HighScoreButton", gameOver.transform, new Vector3(0f, 0f, -40f));
		// Hidden before the first frame, so GameOverController and its buttons first wake when the
		// screen is shown.
		gameOver.SetActive(false);
		gc.m_gameOverScreen = gameOver;

		// The pause screen is spawned at a fixed place while the camera moves on along z, so its
		// CloseButton reaches along the whole field to stay under the camera's rays.
		GameObject pause = Make("PauseScreen", "Untagged", null, new Vector3(0f, 48f, 0f), One);
		pause.AddComponent<HelpScreenController>().m_buttonAudioClip = gc.m_buttonAudioClip;
		pause.AddComponent<TextMesh>().text = "Paused";
		// Set after Button, which gives (8, 1, 8). The box at y 48 spans 47.5 to 48.5, above the
		// UI buttons at y 45 and 42, so a ray down from the camera meets it first.
		Button("CloseButton", pause.transform, Vector3.zero).transform.localScale = new Vector3(16f, 1f, 100000f);
		// MakePrefab takes the pause screen and its button out of the scene until Instantiate
		// clones them back in.
		gc.m_pauseScreenPrefab = pause.MakePrefab();
		gc.m_ratingScreenPrefab = Make("RatingScreen", "Untagged", null, Vector3.zero, One).MakePrefab();

		GameObject player = Make("Player", "Player", null, Vector3.zero, One);
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.m_stepAudioClip = Clip("step");
		pc.m_hitAudioClip = Clip("hit");
		pc.m_squeakAudioClip = Clip("squeak");
		pc.m_cuckooAudioClip = Clip("cuckoo");
		player.AddComponent<CharacterController>();
		player.AddComponent<Animator>();
		gc.m_player = player;

		GameObject explosion = Make("Explosion", "Untagged", null, Vector3.zero, One);
		// For i from 0 to 3, x = i % 2 - 0.5 and, by integer division, z = i / 2 - 0.5, so the
		// pieces sit at the corners (±0.5, 0.5, ±0.5). The physics step moves each Rigidbody by
		// its velocity.
		for (int i = 0; i < 4; i++)
			Make("Piece", "Untagged", explosion.transform, new Vector3(i % 2 - 0.5f, 0.5f, i / 2 - 0.5f), new Vector3(0.3f, 0.3f, 0.3f)).AddComponent<Rigidbody>();
		explosion.SetActive(false);
		gc.m_explodeGOsParent = explosion;
		gc.m_explodeBottomGO = Make("ExplodeBottom", "Untagged", explosion.transform, Vector3.zero, One);

		// Grass lanes of types 0 to 5 are followed by a road; the start lane and the roads are type 6.
		MakeLane(gc, LaneType.kLaneType6, false);
		// Types run 0 to 5 and then 0 and 1. The start lane is m_grassLanes[0], so m_grassLanes[1]
		// below is the first lane of type 0.
		for (int i = 0; i < 8; i++)
			MakeLane(gc, (LaneType)(i % 6), false);
		Box("Hazard", "Untagged", gc.m_grassLanes[1].transform, new Vector3(25f, 1f, 0f), new Vector3(6f, 2f, 6f), true).AddComponent<PlayerEnteredTrigger>();
		for (int i = 0; i < 6; i++)
		{
			Lane road = MakeLane(gc, LaneType.kLaneType6, true);
			// Roads 2 and 3 carry trucks and the rest carry cars, while direction alternates: car
			// right, car left, truck right, truck left, car right, car left.
			bool trucks = i % 4 >= 2, toRight = i % 2 == 0;
			road.m_speed = trucks ? 5f : 8f;
			// 1 - 3j is 1 and then -2, so a rightward road gets vehicles at x 10 and -20 and a
			// leftward one at -10 and 20, 30 units apart.
			for (int j = 0; j < 2; j++)
				Vehicle(road, trucks ? "Truck" : "Car", (toRight ? 10f : -10f) * (1 - 3 * j), trucks ? new Vector3(10f, 2f, 4f) : new Vector3(6f, 2f, 4f), toRight);
		}
		Lane track = MakeLane(gc, LaneType.kLaneType6, true);
		track.m_trainTrack = true;
		track.m_speed = 40f;
		// The train's box spans x -120 to -80, left of the warning trigger at x -35.
		GameObject train = Vehicle(track, "Train", -100f, new Vector3(40f, 3f, 4f), true);
		train.AddComponent<Renderer>().sharedMaterial = new Material { name = "Train" };
		TrainTriggerReciever warning = Box("TrainTrigger", "TrainTriggerReciever", track.transform, new Vector3(-35f, 1f, 0f), new Vector3(4f, 4f, 4f), true).AddComponent<TrainTriggerReciever>();
		warning.m_trainHornAudioClip = Clip("train horn");
		warning.m_train = train;
		warning.m_pointLight = Make("TrainLight", "Untagged", warning.transform, new Vector3(0f, 2f, 0f), One).AddComponent<Light>();
		warning.m_pointLight.gameObject.SetActive(false);

		Make("TGCustomAds", "TGCustomAds", null, Vector3.zero, One).AddComponent<TGCustomAds>();
		Text("Stats", view, new Vector3(-30f, -5f, -55f)).gameObject.AddComponent<StatsDisplay2>();

		// The sprite atlas (src/Resources/sprites.json) over a blank placeholder texture.
		Make("BackWork", "Untagged", null, Vector3.zero, One).AddComponent<BackWork>().atlasJSONs = new[] { "sprites" };
		// One material, shared by reference between the tree's renderer and the chicken's
		// animation.
		Material atlas = new Material { name = "sprites", mainTexture = new Texture2D { name = "sprites" } };
		GameObject tree = Make("Tree", "Untagged", null, new Vector3(-30f, 0f, 30f), One);
		tree.AddComponent<Renderer>().sharedMaterial = atlas;
		SpriteSheet sheet = tree.AddComponent<SpriteSheet>();
		sheet.atlasFilePath = "sprites";
		sheet.imageFileName = "tree";
		GameObject chicken = Make("Chicken", "Untagged", null, new Vector3(30f, 0f, 30f), One);
		chicken.AddComponent<Renderer>();
		SpriteSheetAnimation animation = chicken.AddComponent<SpriteSheetAnimation>();
		animation.material = atlas;
		animation.atlasFilePath = "sprites";
		animation.imageFileName = new[] { "chicken0", "chicken1", "chicken2", "chicken3" };
		animation.enableAnimation = true;
		// Ranges: x = first frame, y = last frame, z = frames a second.
		animation.m_animationIndexRanges = new[] { new Vector3(0f, 3f, 10f), new Vector3(1f, 2f, 5f) };
	}
}
