// Stands in for the EZ GUI kit: UISlider, a bar with a knob whose value runs from 0 to 1.
using System;

public class UISlider : AutoSpriteControlBase
{
	// The value the slider starts with.
	public float defaultValue;

	protected float m_value;

	// Set values are kept within 0..1; a change calls the value-changed delegate.
	public float Value
	{
		get { return m_value; }
		set
		{
			float prevValue = m_value;
			m_value = Clamp01(value);
			if (m_value != prevValue) CallChangeDelegate();
		}
	}

	void Start()
	{
		m_value = Clamp01(defaultValue);
	}

	static float Clamp01(float v)
	{
		return Math.Max(0f, Math.Min(1f, v));
	}
}
