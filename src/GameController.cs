/*
 * Runs the endless lane-crossing gameplay. Start lays a starting lane and fills the view from two
 * pools of lane objects. OnPlayerJumped recycles lanes that fall far behind, refills the view and
 * counts the score. FixedUpdate scrolls the camera forward while Update tunes its speed against
 * the player's lead. Update also turns touches or mouse clicks into button presses or jump and
 * jump-back commands for PlayerController. A collision or the game-over button leads through
 * ShowGameOver, which saves scores to PreviewLabs PlayerPrefs and shows the game-over screen one
 * second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

//This classs is attached to the GameController GameObject which exists in the GamePlay Scene
public class GameController : MonoBehaviour, LevelInfo
{
	public AudioClip m_buttonAudioClip;
	public AudioClip m_highScoreAudioClip;
	public GameObject m_ratingScreenPrefab;
	public GameObject m_pauseScreenPrefab;
	public GameObject m_player;
	public GameObject m_explodeGOsParent;
	public GameObject m_explodeBottomGO;
	public GameObject m_gameOverScreen;
	public TextMesh m_scoreTM;
	public TextMesh m_bestScoreTM;
	public GameObject m_menuGO;
	public FullScreenAdController m_fullScreenController;
	
	//lanes containing trees, flowers, stones etc
	public List<GameObject> m_grassLanes = new List<GameObject>();
	
	//lanes containing roads
	public List<GameObject> m_roadLanes = new List<GameObject>();

	//camera speed in game is controlled using this value
	public float m_cameraSpeed = 1.0f;

	/// <summary>
	/// Set when the pause screen opens and cleared only by ContinueFromPausedState. While it is
	/// true, Update skips input and camera speed changes, but FixedUpdate still moves the camera if
	/// the game is running.
	/// </summary>
	private bool m_bPause = false;
	private bool m_bGameOver = false;
	/// <summary>
	/// Lanes currently laid out, in placement order: index 0 is the rearmost lane, and the last
	/// entry is the one new lanes are placed after.
	/// </summary>
	private List<GameObject> m_lanesInUse = new List<GameObject>();
	private Transform m_playerTransform = null;
	private Transform m_cameraTransform = null;
	private Vector3 m_cameraTranslation = Vector3.zero;
	private float m_currentCameraSpeed = 0;
	/// <summary>
	/// Gap along z between player and camera at Start; Update speeds the camera up whenever the
	/// player gets further ahead than this.
	/// </summary>
	private float m_player2CameraDistance = 0.0f;
	/// <summary>
	/// Raycast hit point and time of the last touch-down that missed every button, used by
	/// TouchUpAt to tell a swipe from a tap.
	/// </summary>
	private Vector3 m_previousPos = Vector3.zero;
	private PlayerController m_playerController;
	private float m_swipingStartTime = 0;
	/// <summary>
	/// Stays false until SetGameStarted, so the camera does not move on the menu; it is cleared
	/// again when the game ends.
	/// </summary>
	private bool m_bGameRunning = false;
	private bool m_bMenuMode = false;
	
	//current player score
	private int m_score = 0;
	
	//best player score
	private int m_bestScore = 0;
	
	//make it true once high score animation is shown
	private bool m_bHighScoreAnimationDone = false;

	/// <summary>
	/// Static, so it survives scene reloads: replay reloads the GamePlay scene, and this limits the
	/// sign-in in OnEnable to once per run of the app.
	/// </summary>
	private static bool m_bFirstLaunch = true;
	void Start( )
	{
		Utilities.EnablePlusOneButton(true, 1, 0, 0, 1);
		m_playerTransform = m_player.transform;
		m_cameraTransform = Camera.main.transform;
		m_currentCameraSpeed = 0;
		m_player2CameraDistance = m_playerTransform.position.z - m_cameraTransform.position.z;
		m_playerController = m_player.GetComponent<PlayerController>();
		
		// Takes the first pooled grass lane of type kLaneType6 out of the pool and sets it at z =
		// 0 as the starting lane. FillMoreLanes reads the last in-use lane, so it needs this one
		// in place. The break stops the loop right after RemoveAt shifts the list.
		for (int i = 0; i < m_grassLanes.Count; i++)
		{
			Lane grassLane = m_grassLanes[i].GetComponent<Lane>();
			if (grassLane.m_type == LaneType.kLaneType6)
			{
				GameObject laneGO = m_grassLanes[i];
				laneGO.SetActive(true);
				Vector3 pos = laneGO.transform.position;
				pos.z = 0;
				laneGO.transform.position = pos;
				m_lanesInUse.Add(laneGO);
				m_grassLanes.RemoveAt(i);
				break;
			}
		}
		
		FillMoreLanes();
		
		// The menu shows unless the flag was saved as false. The replay button on the game-over
		// screen saves false before reloading, so a replay skips the menu, and writing true
		// straight away makes the next plain launch show it again.
		if (PlayerPrefs.GetBool("MenuMode", true) == true)
		{
			m_bMenuMode = true;
			m_menuGO.SetActive(true);
		}
		else
		{
			m_bMenuMode = false;
			m_menuGO.SetActive(false);
		}
		PlayerPrefs.SetBool("MenuMode", true);
		PlayerPrefs.Flush();
		
		// The best score is read only here; ShowGameOver and the high score sound compare against
		// this value.
		m_bestScore = PlayerPrefs.GetInt("BestScore", 0);
		m_score = 0;
		m_scoreTM.text = "Score: " + m_score;
		m_bestScoreTM.text = "Best: " + m_bestScore;
	}
	
	void OnEnable()
	{		
		if (true == m_bFirstLaunch)
		{
			m_bFirstLaunch = false;
			
			MPServices.Instance.SignIn();
		}
	}
	
	void UpdateScore()
	{
		m_scoreTM.text = "Score: " + m_score;
	}
	
	//this function will fill the game camera view with road and grass lanes
	//viewing area of the camera will always be filled with 12 Lanes
	void FillMoreLanes()
	{
		// Stops at 12 in-use lanes or when either pool is empty. The pool is chosen by the type of
		// the last placed lane: types 0 to 5 draw from m_roadLanes, and any other type draws from
		// m_grassLanes.
		while (m_lanesInUse.Count < 12 && m_roadLanes.Count > 0 && m_grassLanes.Count > 0)
		{
			Lane lane = m_lanesInUse[m_lanesInUse.Count-1].GetComponent<Lane>();
			if (lane.m_type >= LaneType.kLaneType0 && lane.m_type <= LaneType.kLaneType5)
			{
				int index = TGUnityUtilities.RandomNumber(0, m_roadLanes.Count - 1);
				GameObject laneGO = m_roadLanes[index];
				m_lanesInUse.Add(laneGO);
				m_roadLanes.RemoveAt(index);
				laneGO.SetActive(true);
				Vector3 pos = laneGO.transform.position;
				// Places the new lane edge to edge with the previous one, working from their
				// centres: a previous lane at z 10 with width 8 and a new lane of width 6 gives 10
				// + 4 + 3 = 17.
				pos.z = lane.transform.position.z + lane.m_width / 2 + laneGO.GetComponent<Lane>().m_width / 2;
				laneGO.transform.position = pos;
			}
			else
			{
				int index = TGUnityUtilities.RandomNumber(0, m_grassLanes.Count - 1);
				GameObject laneGO = m_grassLanes[index];
				m_lanesInUse.Add(laneGO);
				m_grassLanes.RemoveAt(index);
				laneGO.SetActive(true);
				Vector3 pos = laneGO.transform.position;
				pos.z = lane.transform.position.z + lane.m_width / 2 + laneGO.GetComponent<Lane>().m_width / 2;
				laneGO.transform.position = pos;
			}
		}
	}
	
	
	void FixedUpdate()
	{
		if (m_bGameRunning)
		{
			// The camera moves only along world z, by speed times the frame delta, so the speed is
			// in units per second.
			m_cameraTranslation.z = m_currentCameraSpeed * Time.deltaTime;
			m_cameraTransform.Translate(m_cameraTranslation, Space.World);
		}
	}
	
	// Update is called once per frame
	void Update( )
	{
		if (m_bPause || m_bGameOver)
		{
			return;
		}
		HandleTouchActions();
		// Each frame that the player leads by more than the Start gap, speed rises by 0.2. Once
		// the lead is back inside the gap, speed falls by 0.6 a frame toward m_cameraSpeed and
		// then snaps to it. With m_cameraSpeed 1 and speed 1.4: 1.4 - 0.6 = 0.8, and the next
		// frame sets it to 1.
		if (m_bGameRunning)
		{
			//moving camera slowly at first and then gradually increase the speed
			if ((m_playerTransform.position.z - m_cameraTransform.position.z) > m_player2CameraDistance)
				m_currentCameraSpeed += 0.2f;
			else if (m_currentCameraSpeed > m_cameraSpeed)
				m_currentCameraSpeed -= 0.6f;
			else 
				m_currentCameraSpeed = m_cameraSpeed;
		}
	}
	
	public void SetGameStarted()
	{
		m_bGameRunning = true;
		if (m_menuGO.activeSelf)
		{
			m_menuGO.SetActive(false);
		}
	}
	
	public void SetGameEnded()
	{
		m_bGameRunning = false;
		ShowGameOver();
	}
	
	//the following function will be called once player jumps (walking a lane)
	public void OnPlayerJumped()
	{
		// Only the rearmost lane is checked, and only once it is more than 30 units behind the
		// player, so at most one lane is recycled per jump. Lanes of types 0 to 5 go back to
		// m_grassLanes, others to m_roadLanes.
		GameObject lane = m_lanesInUse[0];
		if (m_playerTransform.position.z - lane.transform.position.z > 30.0f)
		{
			//send this lane to unused Pool
			lane.SetActive(false);
			m_lanesInUse.RemoveAt(0);
			Lane l = lane.GetComponent<Lane>();
			if (l.m_type >= LaneType.kLaneType0 && l.m_type <= LaneType.kLaneType5)
			{
				m_grassLanes.Add(lane);
			}
			else
			{
				m_roadLanes.Add(lane);
			}
		}
		FillMoreLanes();
		
		//updating the score
		m_score++;
		UpdateScore();
		// Plays the high score sound once per game, on the first jump that beats the stored best.
		if ((false == m_bHighScoreAnimationDone) && (m_score > m_bestScore))
		{
			m_bHighScoreAnimationDone = true;
			if (SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_highScoreAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
			}
		}
	}
	
	// This function is called by PlayerController once Player collides with an obstacle and dies
	public void PlayerCollided()
	{
		m_player.SetActive(false);
		// The player's transform can still be read after SetActive(false), so its position places
		// the explosion pieces. Each child rigidbody then gets force 500 from that point with
		// radius 200.
		m_explodeGOsParent.transform.position = m_player.transform.position;
		m_explodeGOsParent.SetActive(true);
		Rigidbody[] rigs = m_explodeGOsParent.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < rigs.Length; i++)
			rigs[i].AddExplosionForce(500, m_player.transform.position, 200);
		SetGameEnded();
	}
	
	void ShowGameOver2()
	{
		m_gameOverScreen.SetActive(true);
		m_gameOverScreen.GetComponent<GameOverController>().UpdateScore();
		m_scoreTM.gameObject.SetActive(false);
		m_bestScoreTM.gameObject.SetActive(false);
	}
	
	void ShowGameOver()
	{
		// Guards against running twice, since both a collision and the GameOverButton lead here;
		// setting m_bGameOver also stops Update.
		if (m_bGameOver)
		{
			return;
		}
		m_bGameOver = true;
		// BestScore is written only when it is beaten, and Score is always written;
		// GameOverController.UpdateScore reads both once the delayed screen appears.
		if (m_score > m_bestScore)
		{
			PlayerPrefs.SetInt("BestScore", m_score);
		}
		PlayerPrefs.SetInt("Score", m_score);
		PlayerPrefs.Flush();
		GameObject[] gos = GameObject.FindGameObjectsWithTag("TrainTriggerReciever");
		//hiding the train before so that it doesn't come from behind the advertisement
		for (int i = 0; i < gos.Length; i++)
		{
			gos[i].GetComponent<TrainTriggerReciever>().m_bGameEnded = true;
		}
		// Invoke finds the method by its name, so renaming ShowGameOver2 means changing this
		// string too; the screen appears one second after the game ends.
		Invoke("ShowGameOver2", 1.0f);
	}

	void HandleTouchActions()
	{
		// On the mobile players each touch is handled by its phase. Elsewhere the left mouse
		// button stands in for a single touch, with no cancel case.
		if ((Application.platform == RuntimePlatform.Android) || 
		    (Application.platform == RuntimePlatform.IPhonePlayer)
		    || Application.platform == RuntimePlatform.WP8Player)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(i).position);
				}
				else if (Input.GetTouch(i).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(i).position);
				}
				else if (Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
					TouchCanceled(Input.GetTouch(i).position);
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}
		}
	}

	void TouchDownAt(Vector3 position)
	{
		Ray r = Camera.main.ScreenPointToRay(position);
		RaycastHit hitInfo;
		// Rays reach 1000 units. A hit on a Button-tagged object presses it, and a hit elsewhere
		// starts a possible swipe. A miss does nothing and leaves the earlier swipe start in
		// place.
		if (Physics.Raycast(r, out hitInfo, 1000))
		{
			if (hitInfo.transform.tag == "Button")
			{
				ButtonState btnState = hitInfo.transform.GetComponent<ButtonState>();
				btnState.TouchDown();
				if (SoundManager.IsSoundEnabled())
				{
					AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));				
				}
			}
			else
			{
				m_previousPos = hitInfo.point;
				m_swipingStartTime = Time.time;
			}
		}
	}

	void TouchUpAt(Vector3 position)
	{
		Ray r = Camera.main.ScreenPointToRay(position);
		RaycastHit hitInfo;
		if (Physics.Raycast(r, out hitInfo, 1000))
		{
			if (hitInfo.transform.tag == "Button")
			{
				ButtonState btnState = hitInfo.transform.GetComponent<ButtonState>();
				// A button acts only if TouchDownAt pressed it, so a release over a button that
				// was pressed elsewhere is ignored.
				if (btnState.m_bPressed)
				{
					if (hitInfo.transform.name == "PauseButton")
					{
						m_bPause = true;
						Instantiate(m_pauseScreenPrefab, m_pauseScreenPrefab.transform.position, m_pauseScreenPrefab.transform.rotation);
					}
					else if (hitInfo.transform.name == "GameOverButton")
					{
						ShowGameOver();
					}
				}
			}
			else
			{
				// A release within 0.2 s that moved more than 10 units is a swipe: toward lower z
				// means JumpBack, anything else means Jump. Down at z 20 and up at z 6 after 0.1 s
				// gives distance 14 > 10 and 20 > 6, so JumpBack. Slower or shorter releases count
				// as taps and Jump. A release whose ray hits nothing does not move the player.
				if ((Time.time - m_swipingStartTime) < 0.2f)
				{
					if (Vector3.Distance(m_previousPos, hitInfo.point) > 10.0f)
					{
						if (m_previousPos.z > hitInfo.point.z)
						{
							m_playerController.JumpBack();
						}
						else
						{
							m_playerController.Jump();
						}
					}
					else
					{
						m_playerController.Jump();
					}
				}
				else
				{
					m_playerController.Jump();
				}
			}
		}
		//in case user left his finger from the input there's a chance that ui button is still touched, thats the reason to make the following code
		GameObject[] btns = GameObject.FindGameObjectsWithTag("Button");

		// Runs after every release, whether the ray hit or not, so every tagged button gets
		// TouchUp.
		for (int i = 0; i < btns.Length; i++)
		{
			ButtonState btnState = btns[i].GetComponent<ButtonState>();
			if (btnState != null)
			{
				btnState.TouchUp();
			}
		}
	}

	//the following code is when finger is left from the game without ending a touch
	//for example it could be leaving finger from mobile screen to trash bin
	void TouchCanceled(Vector3 position)
	{
		GameObject[] btns = GameObject.FindGameObjectsWithTag("Button");
		for (int i = 0; i < btns.Length; i++)
		{
			ButtonState btnState = btns[i].GetComponent<ButtonState>();
			if (btnState != null)
			{
				btnState.TouchUp();
			}
		}
	}
	
	public string GetAsString()
	{
		return string.Empty;
	}
	
	public void ContinueFromPausedState()
	{
		m_bPause = false;
	}
	
	public void WorkOnBackgroundSounds()
	{
		if (SoundManager.IsSoundEnabled())
		{
			//start the background sound
			audio.Play();
		}
		else
		{
			//stop the sound
			audio.Stop();
		}
	}
	
	public void OnApplicationQuit()
	{
		Utilities.EndSessionLog();
	}
}
