/*
 * While enabled, the button is driven from NORMAL to OVER every sleepTime seconds, with scale and
 * state reset on each enable and the loop stopped on disable.
 */
using UnityEngine;
using System.Collections;

public class HiccupAnimate : MonoBehaviour {
	public float sleepTime;
	public UIButton btn;
	
	// Use this for initialization
	void Awake () {
		if(btn == null)
		btn = gameObject.GetComponent<UIButton>();
	}
	
	void OnEnable () {
		transform.localScale = Vector3.one;
		btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		// The coroutine is started by name so that OnDisable can stop it with the same string.
		StartCoroutine("Hiccup_");
	}
	
	void OnDisable() {
		StopCoroutine("Hiccup_");
	}
	
    IEnumerator Hiccup_() {
		float startTime = Time.realtimeSinceStartup;
        while(true)
		{
			btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn.SetControlState(UIButton.CONTROL_STATE.OVER);
	        yield return new WaitForSeconds(sleepTime);
		}
    }
}
