/*
 * Lets the player spin a displayed character around its vertical axis by dragging on it, with a
 * fling that keeps it turning briefly after release. Init poses the model and parents it under the
 * point object, and it must run before Run, which uses the model it stores. Run reads button-down
 * and button-up states, so it has to be called once per frame. A drag flag and a set of
 * auto-rotate fields carry state between calls. Press, release, drag and fling are handled as
 * mutually exclusive branches, in that priority.
 */
using UnityEngine;

public class CharacterView : MonoBehaviour {

	public Camera CharacterCamera;
	public GameObject characterPointObj;
	private GameObject m_characterObj;
	private bool	characterRotationTrigger;
	/// <summary>
	/// Mouse position at the last applied rotation step. Each drag frame rotates by the distance
	/// from here to the current mouse x.
	/// </summary>
	private Vector3	characterRotationPoint = new Vector3(0, 0, 0);
	/// <summary>
	/// Mouse position at press. The release test compares against it to decide whether the drag was
	/// a fling.
	/// </summary>
	private Vector3 characterRotationPointStart = new Vector3(0,0, 0);
	private float	characterRotationDragStartTime;
	private	bool	characterRotationAutoRotate;
	private float	characterRotationAutoRotateSpeed;
	private float	characterRotationAutoRotateSpeedOrg;
	private float	characterRotationAutoRotateCurTime;
	/// <summary>
	/// Length in seconds of the fling spin. Its speed falls along a quarter cosine from full to
	/// zero over this time.
	/// </summary>
	private static float	characterRotationAutoRotateTime = 1.5f;
	
	public float	g_fCharacterRotationCrossFadeStartTime = 0.3f;
	public float	g_fCharacterRotationCrossFadeEndTime = 0.6f;
	public string	g_strCharacterRotationMovingAnimationName = "W_walk01";

	bool IsUpSkirt;
	
	/// <summary>
	/// Sets the named layer on obj and, by recursion, on every descendant.
	/// </summary>
	static public void ChangeLayersRecursively(GameObject obj, string name)
	{
		obj.layer = LayerMask.NameToLayer(name);
		foreach(Transform child in obj.transform)
		{
			child.gameObject.layer = LayerMask.NameToLayer(name);
			
			ChangeLayersRecursively(child.gameObject, name);
		}
	}

	public void Init(GameObject characterObj=null)
	{

			
		Main.AutoSetBloomEffect();

		if(null == characterObj)
			m_characterObj = Main.g_MyCharacter.m_ObjCharacter;
		else
			m_characterObj = characterObj;

		
		// Poses the model at the first frame of its clip before it is moved under the point
		// object.
		m_characterObj.SampleAnimation(m_characterObj.animation.clip, 0.0f);
		
		m_characterObj.transform.parent = characterPointObj.transform;

		m_characterObj.transform.position = characterPointObj.transform.position;
		m_characterObj.transform.rotation = characterPointObj.transform.rotation;


		m_characterObj.animation.Play(EnumList.strCharacterDefaultAnimationName);
		
	}
	
	public void Run()
	{

		// In the dress menu, each call copies the current item indices into the save data, so the
		// worn set follows the character.
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress)	{
			for(int i=0;i<Main.g_MyCharacter.m_nCurItemIndex.Length;i++) {
				Main.MySaveData.m_nWearItemIndex[i] =Main.g_MyCharacter.m_nCurItemIndex[i] ;
			}
		
		}

		if(Input.GetButtonDown("Fire1"))
		{
			Ray ray = CharacterCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit)) 
			{
				// A drag starts only when the click's ray first hits the point object's collider.
				// The walk clip fades in while turning.
				if(hit.collider.gameObject == characterPointObj)
				{
						if(Input.GetButtonDown("Fire1"))
						{
							characterRotationPointStart = characterRotationPoint = Input.mousePosition;
							characterRotationDragStartTime = Time.time;
							characterRotationTrigger = true;
							m_characterObj.animation.CrossFade(g_strCharacterRotationMovingAnimationName, g_fCharacterRotationCrossFadeStartTime);
						}
				}
			}
		}
		else
		if(characterRotationTrigger && Input.GetButtonUp("Fire1"))
		{
			characterRotationTrigger = false;
			characterRotationAutoRotate = false;

			// Horizontal travel from press to release as a percentage of screen width. For
			// example, 200 px on a 1000 px screen gives 20.
			float differrenceX = Mathf.Abs(  characterRotationPointStart.x - Input.mousePosition.x);
			float differrenceXpercent = 0;
			if(differrenceX > 0)
				differrenceXpercent = (differrenceX*100)/Screen.width;

			// A release within 0.2 s of the drag start that travelled over 10 percent counts as a
			// fling. The nonzero travel keeps the stored speed from being zero, which the
			// auto-rotate branch divides by.
			if(Time.time - characterRotationDragStartTime < 0.2f && differrenceXpercent > 10)
			{
				characterRotationAutoRotate = true;
				characterRotationAutoRotateCurTime = 0;
				// Signed speed in pixels per second, positive for a leftward fling. Only its sign
				// affects the spin below.
				characterRotationAutoRotateSpeedOrg = characterRotationAutoRotateSpeed = (characterRotationPointStart.x - Input.mousePosition.x) / (Time.time - characterRotationDragStartTime);
			}
			
			m_characterObj.animation.CrossFade(EnumList.strCharacterDefaultAnimationName, g_fCharacterRotationCrossFadeEndTime);

			
		}
		else
		if(characterRotationTrigger)
		{
			float differrence = characterRotationPoint.x - Input.mousePosition.x;

			// While the mouse still sits at the press x, the start time keeps resetting, so the
			// 0.2 s fling window counts from the first movement.
			if( characterRotationPointStart.x == Input.mousePosition.x)
				characterRotationDragStartTime = Time.time;


			
			if(differrence != 0){
				
				float percent;
				
				// This frame's mouse travel as a percentage of screen width, positive when the
				// mouse moves left.
				percent = (differrence*100) / Screen.width;

				SetCharacterRotateYFromPercent(percent);
			}
			
		}
		else
		if(characterRotationAutoRotate)
		{
			characterRotationAutoRotateCurTime += Time.deltaTime;


			if(characterRotationAutoRotateCurTime >= characterRotationAutoRotateTime)
			{
				characterRotationAutoRotate = false;
			}
			else
			{
				// Maps elapsed time onto 0 to 90 degrees, so the cosine below falls from 1 to 0.
				// At 0.75 s the angle is 45 degrees and the cosine is about 0.71.
				float time1DegreTime	= (90 * characterRotationAutoRotateCurTime) / characterRotationAutoRotateTime;
				characterRotationAutoRotateSpeed = characterRotationAutoRotateSpeedOrg * (float)System.Math.Cos((System.Math.PI * time1DegreTime) / 180);
				

				float percent;

				// Both branches reduce to plus or minus 2 times that cosine. Each call therefore
				// turns the model by up to 12 degrees in the fling's direction, whatever the
				// measured speed's size.
				if(characterRotationAutoRotateSpeedOrg >= 0)
				{
					percent = ( 10 * characterRotationAutoRotateSpeed / characterRotationAutoRotateSpeedOrg)/5;
					SetCharacterRotateYFromPercent(percent);
				}
				else
				{
					percent = ( 10 * System.Math.Abs(characterRotationAutoRotateSpeed) / System.Math.Abs(characterRotationAutoRotateSpeedOrg) )/5 * -1;
					SetCharacterRotateYFromPercent(percent);
				}
			}
			
		}
		
	}

	void SetCharacterRotateYFromPercent(float percent)
	{
		// The angle is 6 degrees per percent of screen width, so a 10 percent drag turns 60
		// degrees. Storing the mouse x makes the next drag delta start from here.
		m_characterObj.transform.Rotate(0,360*percent*6/360,0) ;
		characterRotationPoint.x = Input.mousePosition.x;
	}

	public void Delete()
	{
		Main.CharacterHide();	
	}

}
