using UnityEngine;

public class ViewGenderSelect : MonoBehaviour {
	public UIRadioBtn g_Button_GenderSelect_Girl;
	public UIRadioBtn g_Button_GenderSelect_Boy;

	// Use this for initialization
	void Start () {
		// Both buttons share one change handler.
		g_Button_GenderSelect_Boy.SetValueChangedDelegate(ButtonGenderSelect);
		g_Button_GenderSelect_Girl.SetValueChangedDelegate(ButtonGenderSelect);
		// Girl is the default, selected after both handlers are attached.
		g_Button_GenderSelect_Girl.Value = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
	
	}

	public void ButtonGenderSelect(IUIObject obj) {
	}

}
