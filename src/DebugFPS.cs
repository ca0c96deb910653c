/*
 * Twice a second, shows a frame rate worked out from the last frame's delta only, e.g. 0.02 s
 * shows 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugFPS : MonoBehaviour {

	private Text m_fpsTestBox;
	private float m_currentTime;

	void Awake()
	{
		m_fpsTestBox = GetComponent<Text>();
	}

	void Update()
	{
		m_currentTime += Time.deltaTime;
		if ( m_currentTime > 0.5f )
		{
			m_fpsTestBox.text = "FPS : " + (1.0f / Time.deltaTime);
			m_currentTime = 0.0f;
		}
	}
}
