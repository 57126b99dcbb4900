// Stands in for the EZ GUI kit: UIRadioBtn, a button of a group of which at most one is selected.
using System.Collections.Generic;
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	// Every radio button that has woken or been set, to find the others of a group.
	static readonly List<UIRadioBtn> s_Buttons = new List<UIRadioBtn>();

	// Buttons with the same parent form a group; without a parent (or when this is off), buttons with the same radioGroup do.
	public bool useParentForGrouping = true;
	public int radioGroup;

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;

	protected bool btnValue;

	// Selecting a button deselects the others of its group; each button whose value changes calls its delegate.
	public bool Value
	{
		get { return btnValue; }
		set
		{
			Register();
			bool prevValue = btnValue;
			btnValue = value;
			if (btnValue) PopOtherButtonsInGroup();
			if (prevValue != btnValue) CallChangeDelegate();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Register();
	}

	// Puts the button into the group with this number, whatever its parent.
	public void SetGroup(int groupID)
	{
		radioGroup = groupID;
		useParentForGrouping = false;
		Register();
	}

	void OnDestroy()
	{
		s_Buttons.Remove(this);
	}

	void Register()
	{
		if (!s_Buttons.Contains(this)) s_Buttons.Add(this);
	}

	object GroupKey()
	{
		if (useParentForGrouping && transform.parent != null) return transform.parent;
		return radioGroup;
	}

	void PopOtherButtonsInGroup()
	{
		s_Buttons.RemoveAll(b => b == null);
		object key = GroupKey();
		foreach (UIRadioBtn other in s_Buttons.ToArray())
			if (other != this && other.btnValue && other.GroupKey().Equals(key)) other.Value = false;
	}

	protected override void OnInput(ref POINTER_INFO ptr)
	{
		if (!DeliverInput(ref ptr)) return;
		if (ptr.evt != whenToInvoke) return;
		Value = true;
		InvokeMethod(scriptWithMethodToInvoke, methodToInvoke, delay);
	}
}
