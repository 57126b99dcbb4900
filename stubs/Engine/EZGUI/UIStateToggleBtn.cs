// Stands in for the EZ GUI kit: UIStateToggleBtn, a button that steps through its states on each press.
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	// The button's states as set up on it; the last one is shown while the button is disabled.
	public TextureAnim[] states = new TextureAnim[] { new TextureAnim("Unnamed"), new TextureAnim("Unnamed"), new TextureAnim("Disabled") };
	public int defaultState;

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;

	protected int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetState(value ? curStateIndex : states.Length - 1);
		}
	}

	void Start()
	{
		SetToggleState(defaultState);
	}

	// Moves to the next state (after the last comes the first) and calls the value-changed delegate.
	public int ToggleState()
	{
		SetToggleState(curStateIndex + 1);
		CallChangeDelegate();
		return curStateIndex;
	}

	void SetToggleState(int s)
	{
		int count = states.Length - 1;
		curStateIndex = count > 0 ? ((s % count) + count) % count : 0;
		SetState(curStateIndex);
	}

	protected override void OnInput(ref POINTER_INFO ptr)
	{
		if (!DeliverInput(ref ptr)) return;
		if (ptr.evt != whenToInvoke) return;
		ToggleState();
		InvokeMethod(scriptWithMethodToInvoke, methodToInvoke, delay);
	}
}
