// Stands in for the EZ GUI kit: EZTransition, one of a panel's transitions (bring in, dismiss); it lasts as long as its animations.
public class EZTransition
{
	public string name = "";
	// Seconds until the transition's animations have all ended (0: ends at once).
	public float duration;

	public EZTransition() { }
	public EZTransition(string n) { name = n; }

	internal EZTransition Copy()
	{
		return new EZTransition(name) { duration = duration };
	}
}
