// Stands in for the EZ GUI kit: UIListItemContainer, a scroll-list item that holds other objects (slots with their buttons and texts).
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	UIScrollList m_List;

	UIScrollList IUIListObject.List
	{
		get { return m_List; }
		set { m_List = value; }
	}

	// Puts the object inside the container; it keeps its place in the world.
	public void MakeChild(GameObject go)
	{
		go.transform.parent = transform;
	}

	internal override Component CloneFor(GameObject owner)
	{
		UIListItemContainer copy = (UIListItemContainer)base.CloneFor(owner);
		copy.m_List = null;
		return copy;
	}
}
