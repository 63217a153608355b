using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GameOverController : MonoBehaviour
{
	public AudioClip m_buttonAudioClip;
	public TextMesh m_bestScoreTM;
	public TextMesh m_scoreTM;
	
	private TGCustomAds m_customAds;
	private bool m_bPause = false;
	
	void Start()
	{}
	
	/// <summary>
	/// Clears the ad delegate so that ad start and close callbacks stop reaching this screen once
	/// it is disabled.
	/// </summary>
	void OnDisable()
	{
		if (null != m_customAds)
		{
			m_customAds.SetDelegate(null);
		}
	}
	
	/// <summary>
	/// Reads both scores from PlayerPrefs, where ShowGameOver flushed them just before this screen
	/// was enabled.
	/// </summary>
	public void UpdateScore()
	{
		int bestScore = PlayerPrefs.GetInt("BestScore", 0);
		m_bestScoreTM.text = "Best   " + bestScore;
		m_scoreTM.text = "Score   " + PlayerPrefs.GetInt("Score", 0);
		// The interstitial is requested 0.5 s after the scores are drawn, so they show first.
		Invoke( "ShowAds", 0.5f );
		// Posts the best score, not this run's score.
		Utilities.PostScore(bestScore, 0);
	}
	
	void ShowAds()
	{
		// Works without an ads object in the scene: with no object tagged TGCustomAds, no ad is
		// shown and no delegate is set.
		GameObject go = GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds = (null != go) ? (go.GetComponent<TGCustomAds>()) : null;
		if (null != m_customAds)
		{
			//if user starts a full screen ad show then use the delegates
			//to gracefully switch off and on background music or something else
			m_customAds.SetDelegate(gameObject);
			m_customAds.ShowInterstitial();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_bPause)
		{
			return;
		}
		HandleTouchActions();
	}
	
	void HandleTouchActions()
	{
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
				if (btnState.m_bPressed)
				{
					if (hitInfo.transform.name == "ReplayButton")
					{
						// Stored as false so the reloaded GamePlay scene skips the menu and starts
						// straight into play.
						PlayerPrefs.SetBool("MenuMode", false);
						PlayerPrefs.Flush();
						Application.LoadLevel("GamePlay");
					}
					else if (hitInfo.transform.name == "ShareButton")
					{
						Utilities.Share("Playing the best arcade game, Crossy Chicken: ");
					}
					else if (hitInfo.transform.name == "RateButton")
					{
						Utilities.GotoRating();
					}
					else if (hitInfo.transform.name == "HelpButton")
					{
					}
					else if (hitInfo.transform.name == "HighScoreButton")
					{
						Utilities.ShowLeaderBoard(0);
					}
				}
			}
		}
		//in case user left his finger from the input there's a chance that ui button is still touched, thats the reason to make the following code
		GameObject[] btns = GameObject.FindGameObjectsWithTag("Button");
		
		for (int i = 0; i < btns.Length; i++)
		{
			ButtonState btnState = btns[i].GetComponent<ButtonState>();
			if (null != btnState)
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
			if (null != btnState)
			{
				btnState.TouchUp();
			}
		}
	}
	
	//this function will be called once there is a full screen ad available to show
	public void OnCustomFullScreenAdsAvailableFromTGCustomAds()
	{}
	
	//basically we want to pause our game and mute the senound once the full screen ad starts
	public void OnCustomCustomFullScreenAdsStartedFromTGCustomAds()
	{
		Debug.Log("OnCustomCustomFullScreenAdsStartedFromTGCustomAds");
		// While an interstitial is up, Update skips all input, so taps on the ad cannot press
		// buttons behind it.
		m_bPause = true;
	}
	
	//basically we want to continue game and turn on the music once the full screen ad is closed or skipped
	public void OnCustomCustomFullScreenAdsClosedFromTGCustomAds()
	{
		Debug.Log("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
		// Input handling resumes once the ad is closed or skipped.
		m_bPause = false;
	}
}
