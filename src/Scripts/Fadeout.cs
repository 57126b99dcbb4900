using UnityEngine;

// Circle fade-in of the main camera: while enabled, the clear circle grows from the centre of the screen
// to the whole screen in fFadeTime seconds; then it turns itself off and lets Main lift its input block.
public class Fadeout : MonoBehaviour
{
	public float fFadeTime = 0.5f;

	// 0 = closed, 1 = the whole screen
	private float m_fRadius = 0.0f;

	void OnEnable()
	{
		m_fRadius = 0.0f;
	}

	void Update()
	{
		m_fRadius = (fFadeTime > 0.0f) ? Mathf.Min(m_fRadius + Time.deltaTime / fFadeTime, 1.0f) : 1.0f;

		if (m_fRadius >= 1.0f)
		{
			enabled = false;
			Main.g_Script.OnCameraCircleFadeInFinished(m_fRadius);
		}
	}
}
