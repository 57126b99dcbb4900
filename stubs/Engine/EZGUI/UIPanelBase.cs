// Stands in for the EZ GUI kit: UIPanelBase, the base of the panels, which run transitions to come in and go away.
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour, IUIObject
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	protected const int BRING_IN_FORWARD = 0;
	protected const int DISMISS_FORWARD = 2;
	protected const int DISMISS_BACK = 3;

	public EZTransition[] transitions = new EZTransition[]
	{
		new EZTransition("Bring In Forward"),
		new EZTransition("Bring In Back"),
		new EZTransition("Dismiss Forward"),
		new EZTransition("Dismiss Back")
	};
	// When set, a dismissed panel and everything under it are deactivated at the end of the transition.
	public bool deactivateAllOnDismiss;

	protected bool m_controlIsEnabled = true;
	TransitionCompleteDelegate m_TempTransitionDelegates;
	EZTransition m_Running;
	bool m_bRunningDismisses;
	float m_fElapsed;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	// Called once, when the next transition ends.
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		m_TempTransitionDelegates += del;
	}

	// Starts a transition; one still running ends first. Bringing in activates the panel.
	protected void StartTransition(int index)
	{
		if (m_Running != null) EndTransition();
		bool dismiss = index == DISMISS_FORWARD || index == DISMISS_BACK;
		if (!dismiss && !gameObject.activeSelf)
		{
			if (deactivateAllOnDismiss) gameObject.SetActiveRecursively(true);
			else gameObject.SetActive(true);
		}
		m_Running = transitions[index];
		m_bRunningDismisses = dismiss;
		m_fElapsed = 0f;
		if (m_Running.duration <= 0f) EndTransition();
	}

	void Update()
	{
		if (m_Running == null) return;
		m_fElapsed += Time.deltaTime;
		if (m_fElapsed >= m_Running.duration) EndTransition();
	}

	void EndTransition()
	{
		EZTransition ended = m_Running;
		m_Running = null;
		if (m_bRunningDismisses && deactivateAllOnDismiss) gameObject.SetActiveRecursively(false);
		TransitionCompleteDelegate temp = m_TempTransitionDelegates;
		m_TempTransitionDelegates = null;
		if (temp != null) temp(this, ended);
	}

	internal override Component CloneFor(GameObject owner)
	{
		UIPanelBase copy = (UIPanelBase)base.CloneFor(owner);
		copy.transitions = new EZTransition[transitions.Length];
		for (int i = 0; i < transitions.Length; i++) copy.transitions[i] = transitions[i].Copy();
		copy.m_TempTransitionDelegates = null;
		copy.m_Running = null;
		return copy;
	}
}
