/*
 * Empty class with a constructor that sets nothing.
 */
using UnityEngine;

public class AbilityJobList {
	public AbilityJobList() {
	}
}
