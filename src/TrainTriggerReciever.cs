/*
 * Turns a point light on while a Train-tagged collider is inside this trigger and off when it
 * leaves. On entry, the horn sounds only if the train's renderer is visible, m_bGameEnded is false
 * and sound is enabled.
 */
using UnityEngine;

public class TrainTriggerReciever : MonoBehaviour 
{
    public AudioClip m_trainHornAudioClip = null;
	public Light m_pointLight;
	public GameObject m_train;
	public bool m_bGameEnded = false;


	void OnTriggerEnter(Collider other) 
	{
        if (other.tag == "Train")
        {
            if (m_train.renderer.isVisible && m_bGameEnded == false && SoundManager.IsSoundEnabled())
            {
                AudioSource.PlayClipAtPoint(m_trainHornAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z), 0.7f);
            }
            m_pointLight.gameObject.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Train")
        {
            m_pointLight.gameObject.SetActive(false);
        }
    }
}
