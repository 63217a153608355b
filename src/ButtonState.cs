/*
 * Switches the shared material's main texture between two textures. A momentary button shows
 * m_texture2 while pressed and m_texture1 after release, while a toggle changes texture only
 * through SetState; writes go to sharedMaterial, so every renderer using that material changes
 * too.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour
{
	public bool m_bPressed = false;
	public Texture2D m_texture1;
	public Texture2D m_texture2;
	public bool m_isToggle = false;	
	public int m_state = 1;

	void Awake()
	{
		if (m_texture1)
		{
			gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
		}
	}

	public void TouchDown()
	{
		m_bPressed = true;
		if(!m_isToggle)
		{
			if (m_texture2)
			{
				gameObject.renderer.sharedMaterial.mainTexture = m_texture2;	
			}
		}
	}

	public void TouchUp()
	{
		if (!m_isToggle) 
		{
			if (m_texture1)
			{
				gameObject.renderer.sharedMaterial.mainTexture = m_texture1;	
			}
		} 
		else if (m_isToggle && m_bPressed)
		{
			//Do nothing
		}
		
		m_bPressed = false;
	}

	public void SetState(int state)
	{
		if (m_isToggle)
		{
			m_state = state;

			// Any state other than 1 selects m_texture2.
			if (m_state == 1)
			{
				gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
			}
			else
			{
				gameObject.renderer.sharedMaterial.mainTexture = m_texture2;
			}
		}

	}
}
