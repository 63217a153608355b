using UnityEngine;

//This class is attached to the menu GameObject; the pause screen resumes it when closed
public class MenuController : MonoBehaviour
{
	private bool m_bPause = false;

	public void ContinueFromPausedState()
	{
		m_bPause = false;
	}
}
