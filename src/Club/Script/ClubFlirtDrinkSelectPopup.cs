using System;
using UnityEngine;

/// <summary>
/// Drink menu for a flirt. Indices 0 and 1 cost coin, and 2 costs cash.
/// </summary>
public class ClubFlirtDrinkSelectPopup : MonoBehaviour
{
	public static bool IsOpened;

	private ClubNPCData m_NPCData;
	private ClubNPCNameData m_NPCName;

	public GameObject[] ButtonSelect;
	public GameObject ObjTeenAgeKRMenu;

	public SpriteText[] TextValue;
	public SpriteText TextMessage;
	public SpriteText TextHeadline;

	public UIButton ButtonClose;

	/// <summary>
	/// ClubMain.Start sets this. EventFlirt is invoked on it by name, so renaming that method
	/// breaks the call.
	/// </summary>
	public static MonoBehaviour scriptClubMainToInvoke = null;

	public void SetData(ClubNPCNameData npcNameData, ClubNPCData npcData)
	{
		m_NPCData = npcData;
		m_NPCName = npcNameData;

		// SetData has to run before Start, because Start prices the drinks from m_NPCData.
		TextMessage.Text = string.Format(Main.g_StringDataTable.GetStringData(1006), m_NPCName.m_strName);
	}

	void Start()
	{
		IsOpened = true;

		for(int i = 0; i < TextValue.Length; ++i)
		{
			TextValue[i].Text = GetPrice(i).ToString();
		}

		// 타이틀 바꿈
		TextHeadline.Text = Main.g_StringDataTable.GetStringData(1009);

		// 팝업 오픈 시에는 속성상 닫히지 않도록 한다.
		PopupTask.g_IsPopupOpened = true;

		// KR이 아닐 때는 KR 전용 메뉴를 숨긴다.
		if (EnumList.LangCode.KOREAN != Main.MySaveData.m_LangCode)
		{
			ObjTeenAgeKRMenu.SetActiveRecursively(false);
		}
	}

	void Update()
	{
		OnPressBackKey();
	}

	void OnPressBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Close();
		}
	}

	// 버튼 콜백 함수에서 파라미터를 사용 할 수 없으므로 우회하는 함수 생성..
	void Select0()
	{
		Select(0);
	}

	void Select1()
	{
		Select(1);
	}

	void Select2()
	{
		Select(2);
	}

	// 음료 고르기
	public void Select(int index)
	{
		// Destroy takes effect at the end of the frame, so the purchase below still runs.
		Close();
		AudioManager.Play(EffectIndex.Index.Buttons);

		if (2 > index)
		{
			if (Main.MySaveData.SpendCoin(GetPrice(index), true) == true)
			{
				ClubMain.nFlirtDrinkIndex = index;

				// 인보크 해주는 곳이 ClubMain 씬에서 선택을 하게되므로 화면좌표가 달라진다.
				// ScriptObject_Scene5가 있는곳에 이 스크립트도 추가 해줘야 하지만
				// DestroyOnLoad를 호출해줘야하는 이슈 등이 생긴다.
				// 때문에 그냥 ClubMain의 인스턴스를 빼와서 invoke 해주는 형태로 가도록 처리함.
				scriptClubMainToInvoke.Invoke("EventFlirt", 0);

				// The price is widened to Int64 before negating so the UInt32 does not wrap. The
				// third argument rebuilds the balance before spending (current minus the negative
				// change).
				Int32 coinChange = (Int32)(-(Int64)GetPrice(index));
				MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CoinChange, coinChange, (Int32)((Int64)Main.MySaveData.Coin - coinChange), (Int32)Main.MySaveData.Coin, MyUtil.LogActionInfo.BuyDrink, index.ToString());
			}
		}
		else
		{
			if (Main.MySaveData.SpendCash(GetPrice(index), true) == true)
			{
				ClubMain.nFlirtDrinkIndex = index;

				scriptClubMainToInvoke.Invoke("EventFlirt", 0);

				Int32 cashChange = (Int32)(-(Int64)GetPrice(index));
                MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CashChange, cashChange, (Int32)((Int64)Main.MySaveData.Cash - cashChange), (Int32)Main.MySaveData.Cash, MyUtil.LogActionInfo.BuyDrink, index.ToString());
			}
		}
	}

	// 가격 가져오기~
	UInt32 GetPrice(int index)
	{
		switch (index)
		{
		case 0:
			// At level 3: case 0 is (24+12)*10 = 360, case 1 is 360*1.5 = 540, and case 2 is
			// (6+1)*10 = 70.
			return (m_NPCData.m_nLevel * 8 + 12) * 10;

		case 1:
			return (UInt32)((float)(m_NPCData.m_nLevel * 8 + 12) * 1.5f * 10);

		case 2:
			return (m_NPCData.m_nLevel * 2 + 1) * 10;

		// Any other index is priced 0. Select sends every index of 2 or more down the cash path.
		default :
			return 0;
		}
	}

	void Close()
	{
		PopupTask.g_IsPopupOpened = false;

		Destroy(gameObject);
	}

	void OnDestroy()
	{
		IsOpened = false;
	}
}
