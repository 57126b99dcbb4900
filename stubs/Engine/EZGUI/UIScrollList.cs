// Stands in for the EZ GUI kit: UIScrollList, a scrolling list of items (its items, their order, the scroll position).
using System;
using System.Collections.Generic;
using UnityEngine;

// An object that can be an item of a scroll list: UIListItem, UIListItemContainer.
internal interface IUIListObject
{
	UIScrollList List { get; set; }
}

public class UIScrollList : MonoBehaviour, IUIObject
{
	List<IUIListObject> m_Items = new List<IUIListObject>();
	IUIListObject m_SelectedItem;
	float m_fScrollPos;
	bool m_controlIsEnabled = true;

	public int Count
	{
		get { return m_Items.Count; }
	}

	// 0 is the start of the list, 1 its end.
	public float ScrollPosition
	{
		get { return m_fScrollPos; }
		set { m_fScrollPos = Math.Max(0f, Math.Min(1f, value)); }
	}

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	// Adds the object as the last item; it has to carry a list item (UIListItem or UIListItemContainer).
	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = ListObjectOn(itemGO);
		if (item == null)
		{
			Debug.LogWarning("The object " + itemGO.name + " is not a list item (no UIListItem or UIListItemContainer) and was not added to " + name + ".");
			return;
		}
		if (item.List != null && item.List != this) item.List.Forget(item);
		m_Items.Remove(item);
		item.List = this;
		itemGO.transform.parent = transform;
		m_Items.Add(item);
	}

	// Takes out the item at index (an index outside the list changes nothing); destroy also destroys its object.
	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= m_Items.Count) return;
		IUIListObject item = m_Items[index];
		m_Items.RemoveAt(index);
		Release(item, destroy);
	}

	public void ClearList(bool destroy)
	{
		IUIListObject[] items = m_Items.ToArray();
		m_Items.Clear();
		foreach (IUIListObject item in items) Release(item, destroy);
	}

	// A pressed item becomes the list's selected item.
	internal void DidClick(IUIListObject item)
	{
		if (m_Items.Contains(item)) m_SelectedItem = item;
	}

	internal void Forget(IUIListObject item)
	{
		m_Items.Remove(item);
		if (m_SelectedItem == item) m_SelectedItem = null;
	}

	void Release(IUIListObject item, bool destroy)
	{
		if (m_SelectedItem == item) m_SelectedItem = null;
		item.List = null;
		Component c = (Component)item;
		if (c == null) return;
		if (destroy) Destroy(c.gameObject);
		else c.transform.parent = null;
	}

	static IUIListObject ListObjectOn(GameObject go)
	{
		foreach (IUIListObject item in go.GetComponentsInChildren<IUIListObject>(true))
			if (((Component)item).gameObject == go) return item;
		return null;
	}

	// A copy of a list starts without items, as the items are not part of what is copied.
	internal override Component CloneFor(GameObject owner)
	{
		UIScrollList copy = (UIScrollList)base.CloneFor(owner);
		copy.m_Items = new List<IUIListObject>();
		copy.m_SelectedItem = null;
		return copy;
	}
}
