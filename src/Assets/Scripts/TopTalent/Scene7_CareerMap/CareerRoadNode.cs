/*
 * A career map road node: its type, its scene object, and up to four neighbours.
 */
using UnityEngine;

public class CareerRoadNode
{
	public CareerRoadNodeType type;
	public GameObject self;
	public GameObject[] nearNodes = new GameObject[4];
	
	public CareerRoadNode(CareerRoadNodeType Type_, GameObject self_)
	{
		type = Type_;
		self = self_;
	}
}
