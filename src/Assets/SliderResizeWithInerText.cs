using UnityEngine;

public class SliderResizeWithInerText : MonoBehaviour {
	public UISlider m_Slider;
	public SpriteText m_text;
	private UISlider sliderScript;
	// Use this for initialization
	void Start () {
		m_text.SetCamera();
		sliderScript = m_Slider.GetComponent<UISlider>();
		// Set only at start as text width plus 36; later text changes leave the slider width
		// unchanged.
		sliderScript.width = m_text.TotalWidth +36f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
