/*
 * Callback targets that play the attached AudioSource at a parsed volume or tint the material
 * yellow.
 */
using UnityEngine;

public class CallbackExample : MonoBehaviour
{
	void PlaySound( string volume )
	{
		Debug.Log( "called back" );
		// float.Parse throws if the string is not a number.
		GetComponent<AudioSource>().volume = float.Parse( volume );
		GetComponent<AudioSource>().Play();
	}
	
	void ChangeToYellow()
	{
		renderer.material.color = Color.yellow;
	}
}
