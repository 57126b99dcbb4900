/*
 * Shows a tapped club NPC's level, name and skills, with a flirt button and a back-key close.
 * SetData fills the panel and is called right after instantiation by ClubMain. Flirt opens the
 * drink-selection popup, gives it the same NPC, then destroys this panel. OnDestroy clears the
 * static IsOpened that ClubMain checks before it reacts to taps.
 */
using System;
using UnityEngine;

public class ClubFlirtPopup : MonoBehaviour
{
	public static bool IsOpened = false;

	private ClubNPCData m_NPCData;
	private ClubNPCNameData m_NPCName;

	public UIButton ButtonFlirt;
	public UIButton ButtonClose;

	public SpriteText TextNPCLevel;
	public SpriteText TextNPCName;

	public void SetData(ClubNPCData npcData, ClubNPCNameData npcNameData)
	{
		m_NPCData = npcData;
		m_NPCName = npcNameData;
		
		TextNPCLevel.Text = m_NPCData.m_nLevel.ToString();
		TextNPCName.Text = m_NPCName.m_strName;

		FriendSkillInfo skillInfo = gameObject.GetComponent<FriendSkillInfo>();
		skillInfo.SetData(m_NPCData, false);
	}

	void Start()
	{
		IsOpened = true;
	
		foreach(SpriteText text in ButtonFlirt.gameObject.GetComponentsInChildren<SpriteText>(true))
		{
			if (text.name == "TEXT_Flirt")
			{
				text.Text = Main.g_StringDataTable.GetStringData(144);
			}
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

	void OnDestroy()
	{
		IsOpened = false;
	}

	void Close()
	{
		Destroy(gameObject);
	}

	void Flirt()
	{
		UnityEngine.Object selectPopupObj = Instantiate(Resources.Load("Prefabs/Club/Mate_FlirtMenuPanel"));

		ClubFlirtDrinkSelectPopup selectPopup = ((GameObject) selectPopupObj).GetComponent<ClubFlirtDrinkSelectPopup>();
		// Name comes first here, matching the drink popup's parameter order.
		selectPopup.SetData(m_NPCName ,m_NPCData);

		Close();
	}
}
