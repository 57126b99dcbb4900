// Stands in for the EZ GUI kit: UIButton, a push button (state, delegates, method to invoke on a press).
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;

	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	public void SetControlState(CONTROL_STATE s)
	{
		SetState((int)s);
	}

	protected override void OnInput(ref POINTER_INFO ptr)
	{
		if (!DeliverInput(ref ptr)) return;
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
				SetControlState(CONTROL_STATE.ACTIVE);
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
				SetControlState(CONTROL_STATE.NORMAL);
				break;
		}
		if (ptr.evt == whenToInvoke) Pressed();
	}

	// What a press does: the value-changed delegate, then the method to invoke.
	protected virtual void Pressed()
	{
		CallChangeDelegate();
		InvokeMethod(scriptWithMethodToInvoke, methodToInvoke, delay);
	}
}
