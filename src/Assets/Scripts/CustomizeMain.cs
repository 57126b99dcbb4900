/*
 * Runs the two-step character customization screen: body select first, then item select. Start
 * loads the room, undresses the character, wires both buttons to ButtonNext and opens the body
 * panel. ChangePanel disables the previous panel's view, moves the panels by flipping their Y
 * sign, and starts a camera zoom coroutine. The static g_bStopItemSelectStep flag, polled in
 * Update, moves the screen to item select. ButtonNext then shows a popup or saves, depending on
 * the current step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomizeMain : CharacterView
{

	public GameObject g_Panel_2;
	public GameObject g_Panel_3;
	
	public UIButton g_Button_Back;
	public UIButton g_Button_Next;
	public UIButton g_Button_Exit;
	
	public SpriteText[] TextHeadline;
	
	/// <summary>
	/// Max is not a real step; Start uses it as the length of the per-step flag array.
	/// </summary>
	public enum Depth
	{
		BodySelect = 0,
		ItemSelect,
		Max,
	}
	/// <summary>
	/// Static, so it outlives this component; ChangePanel reads it to find which panel to disable
	/// before overwriting it.
	/// </summary>
	public static Depth m_Depth;
	
	bool[] blnFirstEntrancePopup;
	
	/// <summary>
	/// Update switches steps once when this is false, then sets it back to true so the switch does
	/// not repeat.
	/// </summary>
	public static bool g_bStopItemSelectStep = true;
	/// <summary>
	/// Camera local position the zoom-in animation ends at; zoom-out returns to the position
	/// captured in Awake.
	/// </summary>
	public Vector3 	CharacterZoomVector 							= new Vector3(-1.6149f, 3.8971f, 3.7061f);
	public float 	CharacterZoomPlayTimeSec 						= 2.0f;
	public float 	CharacterZoomInCameraNearClipPlane 				= 0.9f;

	private Animation 	CameraAnimation;
	/// <summary>
	/// Filled in Awake from the camera's starting local position and used as the zoom-out target.
	/// </summary>
	private Vector3 	CharacterZoomStartPosition 						= new Vector3();
	private float 		CharacterZoomOutCameraNearClipPlane;

	private float CharacterPointRotationColliderZoonInScaleX 			= 0.9f;
	private float CharacterPointRotationColliderZoonInPositionY    		= 5.1f;
	/// <summary>
	/// Zoom-out collider values are not fixed; Awake reads them from the collider as placed in the
	/// scene.
	/// </summary>
	private float CharacterPointRotationColliderZoonOutScaleX;
	private float CharacterPointRotationColliderZoonOutPositionY;
	private BoxCollider CharacterRotationCollider;

	void Awake()
	{
		// The zoom clips are added to the Animation on the object tagged MainCamera, so their
		// curves drive that object's Transform.
		CameraAnimation = (Animation) GameObject.FindWithTag("MainCamera").GetComponent("Animation");

		// Awake runs before Start and before any zoom, so this records the un-zoomed camera state.
		CharacterZoomStartPosition = new Vector3(CharacterCamera.transform.localPosition.x, CharacterCamera.transform.localPosition.y, CharacterCamera.transform.localPosition.z);
		CharacterZoomOutCameraNearClipPlane = CharacterCamera.nearClipPlane;

		// Looked up once here; the zoom coroutines resize it so the rotation hit area follows the
		// zoom level.
		CharacterRotationCollider = (BoxCollider)characterPointObj.GetComponent("BoxCollider");

		CharacterPointRotationColliderZoonOutScaleX = CharacterRotationCollider.size.x;
		CharacterPointRotationColliderZoonOutPositionY = CharacterRotationCollider.center.y;
	}
	
	// Use this for initialization
	void Start ()
	{
		Init(null);
		
		//	Room Assetbundle
		AssetBundle RoomBundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;
		GameObject prefab	= (GameObject)RoomBundle.Load("obj_Room_FloorCostume", typeof(GameObject));
		GameObject.Instantiate(prefab);
		
		//	Bloom Setting
		Main.AutoSetBloomEffect();
		
		Main.g_MyCharacter.m_nCurItemInnerUpIndex 		= Main.MySaveData.m_nItemInnerUpIndex;
		Main.g_MyCharacter.m_nCurItemInnerDownIndex		= Main.MySaveData.m_nItemInnerDownIndex;
		
		//	알몸으로 초기화
		Main.g_MyCharacter.AllUndress();
		
		//	Next버튼
		g_Button_Next.SetValueChangedDelegate( ButtonNext );
		
		//	Exit버튼
		g_Button_Exit.SetValueChangedDelegate( ButtonNext );
		
		//Button Name 설정하기
		SpriteText strText = null;
		strText = g_Button_Next.GetComponentInChildren<SpriteText>();
		strText.Text = Main.g_StringDataTable.GetStringData((int)StringList.sm_word_word_save_btn);
		
		strText = g_Button_Exit.GetComponentInChildren<SpriteText>();
		strText.Text = Main.g_StringDataTable.GetStringData((int)StringList.sm_word_word_exit_btn);
		
		// Exit stays hidden until Update moves to item select, hides Next and shows Exit.
		g_Button_Exit.gameObject.SetActiveRecursively(false);
		
		blnFirstEntrancePopup = new bool[(int)Depth.Max];
		for(int i=0;i<(int)Depth.Max;i++)
		{
			blnFirstEntrancePopup[i] = false;
		}
		// Entering the first step also starts the zoom-in coroutine.
		ChangePanel(Depth.BodySelect);
	}
	
	void Update()
	{
		if(false == g_bStopItemSelectStep)
		{
			ChangePanel(Depth.ItemSelect);
			g_Button_Next.gameObject.SetActiveRecursively(false);
			g_Button_Exit.gameObject.SetActiveRecursively(true);
			g_bStopItemSelectStep = true;		//	Stop받으면 다시 true 아니면 false 하지만 다시 호출하지는 않음
		}
	}
	
	void OnDestroy()
	{
		Delete();
	}
	
	private void ChangePanel( Depth depth )
	{
		// Switches on the step being left, so only that panel's view component is disabled.
		switch(m_Depth)
		{
			//	스킨, 머리결, 눈동자 색
			case Depth.BodySelect	:
			{
				if(g_Panel_2.GetComponent<ViewBodySelect>().enabled)
				{
					g_Panel_2.GetComponent<ViewBodySelect>().enabled = false;
				}
			}
			break;
			
			//	스타일, 스타일 안감, 신발, 신발 안감
			case Depth.ItemSelect	:
			{
				if(g_Panel_3.GetComponent<ViewCustomItemSelect>().enabled)
				{
					g_Panel_3.GetComponent<ViewCustomItemSelect>().enabled = false;
				}
			}
			break;
		}
		
		m_Depth = depth;	//	현재 상태를 저장함
		
		// Both panels are hidden first, then the chosen one is shown, so at most one sits on the
		// visible side.
		ChangePanelTransform(g_Panel_2, false);
		ChangePanelTransform(g_Panel_3, false);
		
		switch(depth)
		{
			//	스킨, 머리결, 눈동자 색
			case Depth.BodySelect	:
			{
				TextHeadline[1].Text = Main.g_StringDataTable.GetStringData((int)StringList.sm_word_00278);
				g_Panel_2.GetComponent<ViewBodySelect>().enabled = true;
				ChangePanelTransform(g_Panel_2, true);
				
				if(false == blnFirstEntrancePopup[(int)Depth.BodySelect])
				{
					blnFirstEntrancePopup[(int)Depth.BodySelect] = true;
				}
				StartCoroutine(CharacterZoomIn());
			}
			break;
			
			//	스타일, 스타일 안감, 신발, 신발 안감
			case Depth.ItemSelect	:
			{
				TextHeadline[2].Text = Main.g_StringDataTable.GetStringData((int)StringList.sm_word_00279);
				// Writes the character's current item indices into the save data when item select
				// opens.
				Main.MySaveData.SetItemList(Main.g_MyCharacter.m_nCurItemIndex);
				g_Panel_3.GetComponent<ViewCustomItemSelect>().enabled = true;
				ChangePanelTransform(g_Panel_3, true);
				
				if(false == blnFirstEntrancePopup[(int)Depth.ItemSelect])
				{
					blnFirstEntrancePopup[(int)Depth.ItemSelect] = true;
				}
				// Leaving body select returns the camera to its starting position, near plane and
				// collider size.
				StartCoroutine(CharacterZoomOut());
			}
			break;
		}
	}
	
	public void ButtonNext(IUIObject obj)
	{
		// In body select the button only opens a confirmation popup; saving happens only in item
		// select.
		switch(m_Depth)
		{
			//	스킨, 머리결, 눈동자 색
			case Depth.BodySelect	:
			{
				PopupTask.LoadPopup("POPUP_STR_CREATECHARACTER_YESNO");
			}
			break;
			
			//	스타일, 스타일 안감, 신발, 신발 안감
			case Depth.ItemSelect	:
			{
				// When this check fails, nothing is saved and only the popup is shown.
				if(Main.g_MyCharacter.CheckStreetOut())
				{
					Main.MySaveData.m_blnCreatedCharacter = true;
					Main.MySaveData.SetItemList(Main.g_MyCharacter.m_nCurItemIndex);
					Main.MySaveData.SaveAll();
					//	저장 완료
					PopupTask.LoadPopup("POPUP_STR_INGAME_OK");
					
					//	Flurry event SEND
					SalonMain.SendFlurryEvent(SalonMain.BodySelectGroup.Hair, 		Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.Hair], 		true);
					HairColorData	ColorData = new HairColorData();
					// The hair color event sends the looked-up StringIndex rather than the raw
					// hair color item index.
					Main.g_HairColorDataTable.LookupData(Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.HairColor], ref ColorData);
					SalonMain.SendFlurryEvent(SalonMain.BodySelectGroup.HairColor,	ColorData.StringIndex ,									true);
					SalonMain.SendFlurryEvent(SalonMain.BodySelectGroup.BodyColor,	Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.BodyColor], 	true);
					SalonMain.SendFlurryEvent(SalonMain.BodySelectGroup.Face,		Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.Face], 		true);
				}
				else
				{
					PopupTask.LoadPopup("POPUP_STR_REQOUT_OK");
				}
			}
			break;
		}
	}
	
	
	//	Character 줌
	IEnumerator CharacterZoomIn()
	{
			AnimationClip CharacterZoomInClip = new AnimationClip();
			// Each curve starts at the camera's current position, so a zoom begun mid-animation
			// still eases in from where the camera is. With the default 2 s, x moves from its
			// current value to -1.6149 over 2 s.
			AnimationCurve CharacterZoomInCurveX = AnimationCurve.EaseInOut(0.0f, CharacterCamera.transform.localPosition.x, CharacterZoomPlayTimeSec, CharacterZoomVector.x);
			AnimationCurve CharacterZoomInCurveY = AnimationCurve.EaseInOut(0.0f, CharacterCamera.transform.localPosition.y, CharacterZoomPlayTimeSec, CharacterZoomVector.y);
			AnimationCurve CharacterZoomInCurveZ = AnimationCurve.EaseInOut(0.0f, CharacterCamera.transform.localPosition.z, CharacterZoomPlayTimeSec, CharacterZoomVector.z);
			CharacterZoomInClip.SetCurve("", typeof(Transform), "localPosition.x", CharacterZoomInCurveX);
			CharacterZoomInClip.SetCurve("", typeof(Transform), "localPosition.y", CharacterZoomInCurveY);
			CharacterZoomInClip.SetCurve("", typeof(Transform), "localPosition.z", CharacterZoomInCurveZ);
			// Any earlier clip named ZoomIn is removed before the new clip is added under that
			// name, so each call plays the freshly built curves.
			if(CameraAnimation.GetClip("ZoomIn") != null)
			{
				CameraAnimation.RemoveClip("ZoomIn");
			}
			CameraAnimation.AddClip(CharacterZoomInClip, "ZoomIn");
			CameraAnimation.Play("ZoomIn");

			// Only the collider's X size and Y center change; the other axes are copied from its
			// current values.
			CharacterRotationCollider.size = new Vector3(CharacterPointRotationColliderZoonInScaleX, CharacterRotationCollider.size.y, CharacterRotationCollider.size.z);
			CharacterRotationCollider.center = new Vector3(CharacterRotationCollider.center.x, CharacterPointRotationColliderZoonInPositionY, CharacterRotationCollider.center.z);
			
			// The near clip plane changes halfway through the animation (1 s with the default 2
			// s), not when it starts.
			yield return new WaitForSeconds(CharacterZoomPlayTimeSec/2f);
			CharacterCamera.nearClipPlane = CharacterZoomInCameraNearClipPlane;
	}

	IEnumerator CharacterZoomOut()
	{
		AnimationClip CharacterZoomOutClip = new AnimationClip();
		AnimationCurve CharacterZoomOutCurveX = AnimationCurve.EaseInOut(0.0f, CharacterCamera.transform.localPosition.x, CharacterZoomPlayTimeSec, CharacterZoomStartPosition.x);
		AnimationCurve CharacterZoomOutCurveY = AnimationCurve.EaseInOut(0.0f, CharacterCamera.transform.localPosition.y, CharacterZoomPlayTimeSec, CharacterZoomStartPosition.y);
		AnimationCurve CharacterZoomOutCurveZ = AnimationCurve.EaseInOut(0.0f, CharacterCamera.transform.localPosition.z, CharacterZoomPlayTimeSec, CharacterZoomStartPosition.z);
		CharacterZoomOutClip.SetCurve("", typeof(Transform), "localPosition.x", CharacterZoomOutCurveX);
		CharacterZoomOutClip.SetCurve("", typeof(Transform), "localPosition.y", CharacterZoomOutCurveY);
		CharacterZoomOutClip.SetCurve("", typeof(Transform), "localPosition.z", CharacterZoomOutCurveZ);
		if(CameraAnimation.GetClip("ZoomOut") != null)
		{
			CameraAnimation.RemoveClip("ZoomOut");
		}
		CameraAnimation.AddClip(CharacterZoomOutClip, "ZoomOut");
		CameraAnimation.Play("ZoomOut");

		CharacterRotationCollider.size = new Vector3(CharacterPointRotationColliderZoonOutScaleX, CharacterRotationCollider.size.y, CharacterRotationCollider.size.z);
		CharacterRotationCollider.center = new Vector3(CharacterRotationCollider.center.x, CharacterPointRotationColliderZoonOutPositionY, CharacterRotationCollider.center.z);
	
		yield return new WaitForSeconds(CharacterZoomPlayTimeSec/2f);
		// Restores the near clip plane value saved in Awake.
		CharacterCamera.nearClipPlane = CharacterZoomOutCameraNearClipPlane;
	}
	
	/// <summary>
	/// The panel's Y sign encodes visibility: shown panels sit at negative Y and hidden ones at
	/// positive Y. For example, y = 5 becomes -5 when shown and 5 again when hidden. A panel at y =
	/// 0 does not move either way.
	/// </summary>
	private void ChangePanelTransform( GameObject obj, bool IsShow )
	{
		//	Show시킬때
		if(IsShow)
		{
			obj.transform.position = new Vector3(obj.transform.position.x, (obj.transform.position.y>0)?obj.transform.position.y*(-1):obj.transform.position.y, obj.transform.position.z);
		}
		else
		{
			//	숨길때
			obj.transform.position = new Vector3(obj.transform.position.x, Mathf.Abs(obj.transform.position.y), obj.transform.position.z);
		}
	}
}
