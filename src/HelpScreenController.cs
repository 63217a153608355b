/*
 * Drives a help overlay. Each frame it either closes on the Escape key or turns the first touch,
 * or the left mouse button off the mobile players, into button presses. Closing, by Escape or by
 * releasing on CloseButton, finds whichever of the GameController and MenuController objects exist
 * by tag, resumes them and destroys this overlay. Pressed buttons play the click sound when sound
 * is on.
 */
using UnityEngine;
using PreviewLabs;

public class HelpScreenController : MonoBehaviour
{
	public AudioClip m_buttonAudioClip;
	void Start( )
	{
	}

	// Update is called once per frame
	void Update( )
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes at once, whichever of the two controllers is in the scene; the return
			// skips touch handling on the frame the overlay is destroyed.
			GameObject gc = GameObject.FindGameObjectWithTag("GameController");
			if (gc)
			{
				gc.GetComponent<GameController>().ContinueFromPausedState();
			}
			GameObject mc = GameObject.FindGameObjectWithTag("MenuController");
			if (mc)
			{
				mc.GetComponent<MenuController>().ContinueFromPausedState();
			}
			Destroy(gameObject);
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
			// Only the first touch is read, and its phase is tested in three separate checks, so
			// each frame runs at most one handler.
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					TouchCanceled(Input.GetTouch(0).position);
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
				// CloseButton acts only if it was pressed in TouchDownAt; other button names do
				// nothing here.
				if (btnState.m_bPressed)
				{
					if (hitInfo.transform.name == "CloseButton")
					{
						GameObject gc = GameObject.FindGameObjectWithTag("GameController");
						if (gc)
						{
							gc.GetComponent<GameController>().ContinueFromPausedState();
						}
						GameObject mc = GameObject.FindGameObjectWithTag("MenuController");
						if (mc)
						{
							mc.GetComponent<MenuController>().ContinueFromPausedState();
						}
						// Destroy waits 0.1 s, and the return skips the release loop below, so
						// buttons are not released on this path.
						Destroy(gameObject, 0.1f);
						return;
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
}
