/*
 * Manages the mission detail window: pressing a mission button shows its title, message and
 * reward, and pressing the same button again closes it. The static nMissionMoreInfoIndex holds the
 * open mission ID, with 0 meaning no window is open, and CloseMoreInfoWindow resets it. Opening
 * also marks the mission as seen in save data and saves it, and disabling this menu closes the
 * window.
 */
using UnityEngine;

public class MissionMenu : MonoBehaviour {
	
	private const float fMoreInfoPlusY = -908.0f;
	
	public UIInteractivePanel MissionMoreInfoPanel;
	
	[HideInInspector] public static uint nMissionMoreInfoIndex;
	
	public GameObject ObjMoreInfoRewardCoin;
	public GameObject ObjMoreInfoRewardCash;
	public GameObject ObjMoreInfoRewardItem;
	
	public SpriteText TextMoreInfoTitle;
	public SpriteText TextMoreInfoMessage;
	public SpriteText TextMoreInfoRewardValue;
	
	private GameObject ObjReviewClickCollider;

	public static bool IsEnable = false;
	
	private void Awake() 
	{
	}

	// Use this for initialization
	private void Start () 
	{
		// The panel must have a child named icon_cost_Review; it is shown only for missions whose
		// clear condition is REVIEW.
		ObjReviewClickCollider = MissionMoreInfoPanel.transform.FindChild("icon_cost_Review").gameObject;
	}
	
	void OnEnable()
	{
		IsEnable = true;
	}
	
	void OnDisable()
	{
		IsEnable = false;
		CloseMoreInfoWindow(null);
	}
	
	void Update () 
	{
	}
	
	void LateUpdate()
	{
	}
	
	private void CloseMoreInfoWindow(IUIObject obj)
	{
		// Nothing is hidden when no window is open, so closing twice does nothing more.
		if(nMissionMoreInfoIndex > 0)
		{
			if(MissionMoreInfoPanel)
			{
				MissionMoreInfoPanel.Hide();
			}
			
			nMissionMoreInfoIndex = 0;
		}
	}
	
	public void OpenMoreInfoWindow(IUIObject obj)
	{
		UIButton btn = (UIButton)obj;
		
		// 같은 팝업인지 다른 팝업인지 체크함.
		MissionData nCheckData = new MissionData();

		// 같은 팝업을 다시 누르면 닫아줌.
		if(nMissionMoreInfoIndex == (uint)btn.data)
		{
			CloseMoreInfoWindow(null);
			return;
		}
		
        // The button's data must hold the mission ID as a boxed uint, or the unboxing cast throws.
        nMissionMoreInfoIndex = (uint)btn.data;

		// [매우주의] :: 미션이 미확인 상품에서 확인 상품으로 옮겨감으로, ID가 바뀐다. :: 그렇다면 누적 카운트에서 CHECK로 바꾸면 해결됨.
		Main.g_MissionCheck.LookupData((uint)btn.data, ref nCheckData);
		
		// 보상아이템으로 일단 처리 캐시는 다른 캐시로
		ObjMoreInfoRewardCoin.active = false;
		// All three icons are reset first, so only the one matching the reward type stays visible;
		// a type other than CASH, COIN or ITEM shows none.
		ObjMoreInfoRewardCash.active = false;
		ObjMoreInfoRewardItem.SetActiveRecursively(false);
		
		if(nCheckData.m_RewardType == EnumList.RewardType.CASH)
		{
			ObjMoreInfoRewardCash.active = true;
		}
		else if(nCheckData.m_RewardType == EnumList.RewardType.COIN)
		{
			ObjMoreInfoRewardCoin.active = true;
		}
		else if(nCheckData.m_RewardType == EnumList.RewardType.ITEM)
		{
			// 보상아이템으로 일단 처리
			ObjMoreInfoRewardItem.SetActiveRecursively(true);
			UIButton fButton = ObjMoreInfoRewardItem.GetComponent("UIButton") as UIButton;
			fButton.SetValueChangedDelegate(OpenRewardItemInfo);
			// The item button carries the mission ID so that OpenRewardItemInfo can open the item
			// popup for it.
			fButton.data = (uint)btn.data;
		}
		
		// 리워드는 항상 1임.
		if (nCheckData.m_RewardType == EnumList.RewardType.ITEM)
		{
			TextMoreInfoRewardValue.Text = 1.ToString();
		}
		else
		{
		TextMoreInfoRewardValue.Text = nCheckData.m_nRewardValue.ToString();
		}
		
		TextMoreInfoTitle.Text = Main.g_MissionStringTable.GetTitle((uint)btn.data);
		TextMoreInfoMessage.Text = Main.g_MissionStringTable.GetMessage((uint)btn.data);
		
		if(nCheckData.m_ClearCondition != MissionCheck.Condition.REVIEW)
		{
			ObjReviewClickCollider.SetActiveRecursively(false);
		}
		else
		{
			ObjReviewClickCollider.SetActiveRecursively(true);
		}
		
		MissionMoreInfoPanel.Reveal();
		
		// Opening the details marks the mission as seen and saves right away.
		Main.MySaveData.m_MissionData.SetNewCheck((uint)btn.data);
		Main.MySaveData.SaveMission();

		StreetMain.menuState = StreetMain.StreetMenuState.Mission;
	}

	private void OpenRewardItemInfo(IUIObject obj)
	{
		UIButton btn = (UIButton)obj;
		PopupTask.LoadMissionItemInfoPopup((uint)btn.data);
	}
}
