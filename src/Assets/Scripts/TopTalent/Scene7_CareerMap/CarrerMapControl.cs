/*
 * Drives the car on the career map. initPath builds a fixed graph of eight goal nodes and seven
 * path nodes. A GoPath_N tap picks a destination goal, sets the career set number and calls
 * GoPath. GoPath moves the car one node per tween and calls itself on each arrival, choosing the
 * next node by a depth-first search for a route to the destination. On reaching the goal it stores
 * the goal index and loads the studio scene. initStudioActivity covers every studio with an
 * overlay and uncovers only the enabled ones whose completion ratio is below 1.
 */
using UnityEngine;
using System.Collections;

internal class NonTerminal
{
	// Non-Terminal
}

public class CarrerMapControl : MonoBehaviour 
{
	public GameObject ObjCar;
	/// <summary>
	/// Static, so it is shared across instances and outlives the scene. Reset clears it, and
	/// GoPath_N taps are ignored while it is true.
	/// </summary>
	public static bool IsCarMoving = true;
	
	public GameObject[] ObjStudios;
	public GameObject[] ObjGoals;
	public GameObject[] ObjPaths;
	public GameObject ObjDisable;
	
	/// <summary>
	/// Start fills exactly seven overlays, one under each of the first seven studios.
	/// </summary>
	GameObject[] ObjDisables = new GameObject[7];
	/// <summary>
	/// Current depth-first search path: slot d holds the node visited at depth d, so ten slots
	/// bound the search depth.
	/// </summary>
	GameObject[] ObjSearchStack = new GameObject[10];

	/// <summary>
	/// ObjStart is where the car rests, ObjMoving the node it is heading to, ObjMovingBefore the
	/// node it left, and ObjDest the target goal.
	/// </summary>
	GameObject ObjStart, ObjMovingBefore, ObjMoving, ObjDest;
	
	ArrayList CareerRoadNodes = new ArrayList();
	
	/// <summary>
	/// Goal index of the current destination, saved for restoreState when the studio scene loads.
	/// </summary>
	int m_nDestGoalsNum = 0;

	// Use this for initialization
	void Start() 
	{
		initPath();
		
		// A MovingType above 0 swaps in the sibling car object whose name ends in that number.
		if( 0 < Main.MySaveData.MovingType )
		{
			GameObject ObjOtherCar = transform.parent.FindChild("Car_index_" + Main.MySaveData.MovingType.ToString()).gameObject;
            
			if( null != ObjOtherCar )
			{
 				ObjCar = ObjOtherCar;	
			}
		}
 
 		int i = 0;
 		for( i = 0; i < 7; ++i )
		{
			ObjDisables[i] = (GameObject)Instantiate( ObjDisable );
 			ObjDisables[i].transform.parent = ObjStudios[i].transform;
 			ObjDisables[i].transform.localPosition = Vector3.zero;
 		}
 
		Reset();
	}
	
	/// <summary>
	/// Refreshes the studio overlays and parks the car at goal 0 with movement cleared.
	/// </summary>
	public void Reset()
	{
		initStudioActivity();
		
		IsCarMoving = false;
		
		ObjStart = ObjGoals[0];
		ObjCar.transform.position = ObjStart.transform.position;
	}
	
	/// <summary>
	/// Parks the car at the goal index saved by GoToSubCareerSceen, then refreshes the overlays.
	/// </summary>
	public void restoreState()
	{
		ObjStart = ObjGoals[Main.g_nCareerMapCarStopSetNum];
		ObjCar.transform.position = ObjStart.transform.position;
		
		initStudioActivity();
	}

	// Update is called once per frame
	void Update() 
	{	
	}
	
	/// <summary>
	/// i starts at 1 and advances for every flag, so flag k maps to set k+1 and studio k. For
	/// example, with flags {true, false, true}, set 1 at ratio 1 and set 3 at 0.5, only studio 2 is
	/// uncovered and clickable.
	/// </summary>
	void initStudioActivity()
	{
		int i = 0;
		if( null == Main.g_CareerKindData )
			return;
		
		for( i = 0; i < ObjStudios.Length; i++ )
		{
			ObjDisables[i].SetActiveRecursively( true );
			ObjStudios[i].collider.enabled = false;
		}
		
		i = 1;
		foreach( bool bSetEnable in Main.g_CareerKindData.m_bSetEnables )
		{
			if( bSetEnable == true)
			{
				float nCompleteRatio = Main.g_CareerKindDataTable.getStudioCompleteRatio(Main.g_CareerKindData, ( ushort )i);
				if( 1f > nCompleteRatio )
				{
					ObjDisables[i-1].SetActiveRecursively( false );
					ObjStudios[i-1].collider.enabled = true;
				}
			}
			i++;
		}
	}
	
	/// <summary>
	/// Goals are TERMINAL and paths NON_TERMINAL. The neighbour table below is the map layout: each
	/// goal links to one path node, and path 1 is a hub joined to paths 0, 2, 3 and 4.
	/// </summary>
	void initPath()
	{	
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[0] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[1] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[2] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[3] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[4] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[5] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[6] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.TERMINAL, ObjGoals[7] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[0] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[1] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[2] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[3] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[4] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[5] ) );
		CareerRoadNodes.Add( new CareerRoadNode( CareerRoadNodeType.NON_TERMINAL, ObjPaths[6] ) );
		
		foreach( CareerRoadNode node in CareerRoadNodes )
		{
			node.nearNodes[0] = null;
			node.nearNodes[1] = null;
			node.nearNodes[2] = null;
			node.nearNodes[3] = null;
	
			if( ObjGoals[0] == node.self )
			{
				node.nearNodes[0] = ObjPaths[0];
			}
			else if( ObjGoals[1] == node.self )
			{
				node.nearNodes[0] = ObjPaths[5];
			}
			else if( ObjGoals[2] == node.self )
			{
				node.nearNodes[0] = ObjPaths[6];
			}
			else if( ObjGoals[3] == node.self )
			{
				node.nearNodes[0] = ObjPaths[5];
			}
			else if( ObjGoals[4] == node.self )
			{
				node.nearNodes[0] = ObjPaths[2];
			}
			else if( ObjGoals[5] == node.self )
			{
				node.nearNodes[0] = ObjPaths[0];
			}
			else if( ObjGoals[6] == node.self )
			{
				node.nearNodes[0] = ObjPaths[4];
			}
			else if( ObjGoals[7] == node.self )
			{
				node.nearNodes[0] = ObjPaths[3];
			}
			else if( ObjPaths[0] == node.self )
			{
				node.nearNodes[0] = ObjGoals[0];
				node.nearNodes[1] = ObjGoals[5];
				node.nearNodes[2] = ObjPaths[1];
			}
			else if( ObjPaths[1] == node.self )
			{
				node.nearNodes[0] = ObjPaths[0];
				node.nearNodes[1] = ObjPaths[2];
				node.nearNodes[2] = ObjPaths[3];
				node.nearNodes[3] = ObjPaths[4];
			}
			else if( ObjPaths[2] == node.self )
			{
				node.nearNodes[0] = ObjGoals[4];
				node.nearNodes[1] = ObjPaths[1];
			}
			else if( ObjPaths[3] == node.self )
			{
				node.nearNodes[0] = ObjPaths[6];
				node.nearNodes[1] = ObjGoals[7];
				node.nearNodes[2] = ObjPaths[1];
			}
			else if( ObjPaths[4] == node.self )
			{
				node.nearNodes[0] = ObjPaths[1];
				node.nearNodes[1] = ObjPaths[5];
				node.nearNodes[2] = ObjGoals[6];
			}
			else if( ObjPaths[5] == node.self )
			{
				node.nearNodes[0] = ObjGoals[1];
				node.nearNodes[1] = ObjGoals[3];
				node.nearNodes[2] = ObjPaths[4];
			}
			else if( ObjPaths[6] == node.self )
			{
				node.nearNodes[0] = ObjGoals[2];
				node.nearNodes[1] = ObjPaths[3];
			}	
		}
	}
	
	CareerRoadNode findCareerRoadNode(GameObject self)
	{
		foreach( CareerRoadNode node in CareerRoadNodes )
		{
			if( node.self == self )
				return node;
		}
		
		return null;
	}
	
	/// <summary>
	/// Checks only slots 0 to depth-1, that is, the nodes above the current one on the search path.
	/// </summary>
	bool IsSearchedNode(GameObject nodeObj, int depth)
	{
		for(int i = 0; i < depth; i++)
		{
			if( ObjSearchStack[i] == nodeObj )
				return true;
			
		}
		return false;
	}
	
	/// <summary>
	/// Records the node at slot nDepth. From a path node it tries each unvisited neighbour except
	/// the car's previous node; a goal node counts only if it is ObjDest, so the search never
	/// routes through other goals. For example, toward goal 7 from path 1, path 3 succeeds because
	/// goal 7 is its neighbour.
	/// </summary>
	bool IsGoalDirection(GameObject nodeObj, int nDepth)
	{		
		if( null == nodeObj )
			return false;
		
		ObjSearchStack[nDepth] = nodeObj;
		
		CareerRoadNode node = findCareerRoadNode(nodeObj);
		
		if( CareerRoadNodeType.NON_TERMINAL == node.type )
		{
			for( int i = 0; i < 4; ++i )
			{
				if( null != node.nearNodes[i] 
					&& !IsSearchedNode(node.nearNodes[i], nDepth) && ObjMovingBefore != node.nearNodes[i] // searching을 하다보면 자신의 이전노드와 이미 체크했던 노드를 배재
					&& IsGoalDirection( node.nearNodes[i], nDepth+1) )
				{
					return true;
				}
			}
		}
		else if( nodeObj == ObjDest )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Among ObjMoving's neighbours that lead to the goal, ObjDest itself wins at once if it is
	/// adjacent; otherwise the path node nearest ObjDest in world distance is chosen. A distance of
	/// 0 doubles as "nothing chosen yet".
	/// </summary>
	void findNextMovePoint()
	{
		GameObject nextMovingNode = null;
		float nextMovingNodeDistance = 0;
		
		foreach( CareerRoadNode node in CareerRoadNodes )
		{
			if( ObjMoving == node.self )
			{
				// Slot 0 holds the current node so the search never leads back into it.
				ObjSearchStack[0] = node.self;
				
				for( int i = 0; i < 4; ++i )
				{	
					if( IsGoalDirection( node.nearNodes[i], 1 ) )
					{
						CareerRoadNode nextNodedata = findCareerRoadNode(node.nearNodes[i]);
						
						if( CareerRoadNodeType.NON_TERMINAL == nextNodedata.type )
						{
							if( 0 == nextMovingNodeDistance || nextMovingNodeDistance > Vector3.Distance(ObjDest.transform.position, node.nearNodes[i].transform.position) )
							{
								nextMovingNodeDistance = Vector3.Distance(ObjDest.transform.position, node.nearNodes[i].transform.position);
								nextMovingNode = node.nearNodes[i];
							}
						}
						else if( node.nearNodes[i] == ObjDest )
						{
							nextMovingNode = node.nearNodes[i];
							break;
						}
					}
				}
				ObjMoving = nextMovingNode;
				break;
			}
		}
	}

	/// <summary>
	/// Called by a GoPath_N tap and again by the tween's oncomplete after each 0.5-second leg. The
	/// first call tweens to ObjMoving, which is still ObjStart, and sets IsCarMoving; each later
	/// call picks the next node first. When the car sits exactly on ObjDest, that goal becomes the
	/// new start and the studio scene loads.
	/// </summary>
	public void GoPath()
	{
		if ( ObjCar.transform.position == ObjDest.transform.position )
		{
			ObjStart = ObjDest;
			
			GoToSubCareerSceen();
			
			return;
		}
		else if( false == IsCarMoving ) // 초기 출발
		{
			ObjMovingBefore = ObjMoving;
			AudioManager.Play(EffectIndex.Index.CAREER_MAP);
			
			Main.g_MissionCheck.GoNextStepTutorialClick();
		}
		
		if( IsCarMoving )
		{
			GameObject tmpPre = ObjMoving;
			
			findNextMovePoint();
			
			ObjMovingBefore = tmpPre;
		}
		
		// The car faces left (x scale -1) when moving toward smaller x and right when moving
		// toward larger x; equal x keeps the last facing.
		if( 0f < ObjMovingBefore.transform.position.x - ObjMoving.transform.position.x )
		{
			ObjCar.transform.localScale = new Vector3(-1f,1f,1f);	
		}
		else if( 0f > ObjMovingBefore.transform.position.x - ObjMoving.transform.position.x )
		{
			ObjCar.transform.localScale = new Vector3(1f,1f,1f);
		}
		
		// oncomplete calls GoPath on this object again, so each arrival starts the next leg.
		iTween.MoveTo( ObjCar, iTween.Hash(
			"position", ObjMoving.transform.position, 
			"time", 0.5f, 
			"oncomplete", "GoPath", 
			"oncompletetarget", gameObject));
		
		IsCarMoving = true;
	}
	
	/// <summary>
	/// Saves the goal index for restoreState and stops the tween before loading the studio scene.
	/// </summary>
	void GoToSubCareerSceen()
	{
	    CarrerRoomMain myScene = GameObject.Find("ScriptObject_Scene7").GetComponent<CarrerRoomMain>();
	   
	    Main.g_nCareerMapCarStopSetNum = (ushort)m_nDestGoalsNum;
		
		iTween.Stop(ObjCar);
		
		LoadTransition.Load("TOPTALENT_Scene7_Studio");
	}
	
	/// <summary>
	/// Each GoPath_N targets goal N+1 and sets that goal's career set number. The mapping is not in
	/// order: goal 1 is set 3, and goal 2 is set 1.
	/// </summary>
	void GoPath_0()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 1;
		
		ObjDest = ObjGoals[1];
		
		Main.g_nCareerSetNo = 3;
		
		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	void GoPath_1()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 2;
		
		ObjDest = ObjGoals[2];
		
		Main.g_nCareerSetNo = 1;

		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	void GoPath_2()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 3;
		
		ObjDest = ObjGoals[3];
		
		Main.g_nCareerSetNo = 6;
		
		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	void GoPath_3()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 4;
		
		ObjDest = ObjGoals[4];
		
		Main.g_nCareerSetNo = 4;
		
		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	void GoPath_4()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 5;
		
		ObjDest = ObjGoals[5];
		
		Main.g_nCareerSetNo = 5;
		
		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	void GoPath_5()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 6;
		
		ObjDest = ObjGoals[6];
		
		Main.g_nCareerSetNo = 2;

		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	void GoPath_6()
	{
		// 이미 움직이고 있으면 넘어감.
		if( IsCarMoving )
			return;
		
		m_nDestGoalsNum = 7;
		
		ObjDest = ObjGoals[7];
		
		Main.g_nCareerSetNo = 7;
		
		ObjMoving = ObjStart;
		
		GoPath();
	}
	
	/// <summary>
	/// Only when the car is not moving: hides the map and sets the current menu to Career.
	/// </summary>
	public void OnPressClose()
	{
		if( false == IsCarMoving )
		{
		    GameObject obj = GameObject.Find("ScriptObject_Scene7");
		    CarrerRoomMain myScene = obj.GetComponent<CarrerRoomMain>();
		    
			myScene.ShowMap( false );
			
			StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Career;
		}
	}
}
