// Stands in for the EZ GUI kit: AutoSpriteControlBase, the base of the sprite-drawn controls (caption, data, enabled state, delegates, input).
using UnityEngine;

public abstract class AutoSpriteControlBase : SpriteBase, IUIObject
{
	// The caption; made as a child "control_text" the first time a text is set on a control that has none.
	public SpriteText spriteText;
	// Whatever the game keeps with the control.
	public object data;

	protected bool m_controlIsEnabled = true;
	protected EZValueChangedDelegate changeDelegate;
	protected EZInputDelegate inputDelegate;
	protected int m_nState;

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public virtual string Text
	{
		get
		{
			SpriteText caption = Caption(false);
			return caption != null ? caption.Text : null;
		}
		set
		{
			if (Caption(false) == null && string.IsNullOrEmpty(value)) return;
			Caption(true).Text = value;
		}
	}

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	// Shows the control's state (its appearance); it does not change what input the control takes.
	public virtual void SetState(int index)
	{
		m_nState = index;
	}

	// A finger down and up on the control, as a touch gives: PRESS, then TAP.
	public void Tap()
	{
		if (!gameObject.activeInHierarchy)
		{
			Debug.Log("Tap on " + name + ": the control is not active.");
			return;
		}
		if (!TakesInput())
		{
			Debug.Log("Tap on " + name + ": the control takes no input (disabled, hidden or deleted).");
			return;
		}
		// a touch reaches the control through its collider
		Collider[] colliders = gameObject.GetComponents<Collider>();
		if (colliders.Length > 0 && !colliders[0].enabled)
		{
			Debug.Log("Tap on " + name + ": its collider is off.");
			return;
		}
		SendInput(POINTER_INFO.INPUT_EVENT.PRESS);
		SendInput(POINTER_INFO.INPUT_EVENT.TAP);
	}

	void SendInput(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.targetObj = this;
		OnInput(ref ptr);
	}

	protected virtual void OnInput(ref POINTER_INFO ptr)
	{
		DeliverInput(ref ptr);
	}

	// Runs the input delegates; they may change ptr.evt to keep the control from acting on it.
	// Returns whether the control still takes input afterwards.
	protected bool DeliverInput(ref POINTER_INFO ptr)
	{
		if (!TakesInput()) return false;
		if (inputDelegate != null) inputDelegate(ref ptr);
		return TakesInput();
	}

	bool TakesInput()
	{
		return !m_bDeleted && m_controlIsEnabled && !m_bHidden;
	}

	protected void CallChangeDelegate()
	{
		if (changeDelegate != null) changeDelegate(this);
	}

	// The inspector's "method to invoke": sent by name to the script's object now, or after the delay.
	protected static void InvokeMethod(MonoBehaviour script, string method, float delay)
	{
		if (script == null || string.IsNullOrEmpty(method)) return;
		if (delay > 0f) script.Invoke(method, delay);
		else script.SendMessage(method);
	}

	SpriteText Caption(bool create)
	{
		if (spriteText == null) spriteText = GetComponentInChildren<SpriteText>();
		if (spriteText == null && create)
		{
			GameObject go = new GameObject("control_text");
			go.layer = gameObject.layer;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			spriteText = go.AddComponent<SpriteText>();
		}
		return spriteText;
	}

	// What the game gives a control at run time (delegates, data) does not go with a copy, as in the engine.
	internal override Component CloneFor(GameObject owner)
	{
		AutoSpriteControlBase copy = (AutoSpriteControlBase)base.CloneFor(owner);
		copy.changeDelegate = null;
		copy.inputDelegate = null;
		copy.data = null;
		return copy;
	}
}
