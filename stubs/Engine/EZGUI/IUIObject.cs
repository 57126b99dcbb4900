// Stands in for the EZ GUI kit: the input record (POINTER_INFO), the control interface (IUIObject) and the delegate types.
using UnityEngine;

// What a pointer did to a control; input delegates get it by reference and may change evt to stop the control's own handling.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG,
		TAP_NO_MORE
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

// A control that takes input: buttons, sliders, text fields, lists and panels.
public interface IUIObject
{
	bool controlIsEnabled { get; set; }
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
