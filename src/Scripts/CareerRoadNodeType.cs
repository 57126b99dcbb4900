// Node kinds of the career map road: a studio goal where the car stops, or a path point it passes.
public enum CareerRoadNodeType
{
	TERMINAL,
	NON_TERMINAL,
}
