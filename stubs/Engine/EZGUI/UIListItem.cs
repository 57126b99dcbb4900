// Stands in for the EZ GUI kit: UIListItem, a button that is an item of a scroll list and tells the list when it is pressed.
public class UIListItem : UIButton, IUIListObject
{
	UIScrollList m_List;

	UIScrollList IUIListObject.List
	{
		get { return m_List; }
		set { m_List = value; }
	}

	protected override void Pressed()
	{
		if (m_List != null) m_List.DidClick(this);
		base.Pressed();
	}

	internal override UnityEngine.Component CloneFor(UnityEngine.GameObject owner)
	{
		UIListItem copy = (UIListItem)base.CloneFor(owner);
		copy.m_List = null;
		return copy;
	}
}
