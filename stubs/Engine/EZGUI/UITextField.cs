// Stands in for the EZ GUI kit: UITextField, a text entry box; what is typed into it becomes its Text.
public class UITextField : AutoSpriteControlBase
{
	// The longest text the field keeps (0: no limit).
	public int maxLength;

	// Entering text: it is cut to maxLength, shown in the field's caption, and a change calls the value-changed delegate.
	public override string Text
	{
		get { return base.Text; }
		set
		{
			string entered = value ?? "";
			if (maxLength > 0 && entered.Length > maxLength) entered = entered.Substring(0, maxLength);
			string prevText = base.Text ?? "";
			base.Text = entered;
			if (entered != prevText) CallChangeDelegate();
		}
	}
}
