// Stands in for the EZ GUI kit: UIInteractivePanel, a panel that is revealed and hidden with its transitions.
public class UIInteractivePanel : UIPanelBase
{
	// Brings the panel in ("Bring In Forward").
	public void Reveal()
	{
		StartTransition(BRING_IN_FORWARD);
	}

	// Sends the panel away ("Dismiss Forward").
	public void Hide()
	{
		StartTransition(DISMISS_FORWARD);
	}
}
