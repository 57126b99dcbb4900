/*
 * Drives a four-slot ability-training scheduler screen: each slot holds one job whose state moves
 * through waiting, running, complete and two short animated transitions, and is saved back to the
 * player's save data. Each frame Update completes timed-out jobs, refreshes countdowns, the status
 * bar, the alarm and the slot highlight, and advances any two-second instant progress bars. The
 * bars carry out the actual state change on their first frame and are found again by tag and by a
 * name that encodes slot and job. Opening the job shop is deferred through the shared counter
 * g_nReservCntOpenWindow: it is set to 2 to request the shop, Update opens it and drops it to 1,
 * and the list-building coroutine or a close resets it to 0; slot presses are ignored while it is
 * above 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class SchedularMain : MonoBehaviour
{
	public UIButton ButtonSchedular = null;
	
	public GameObject ObjSchedularCompleteAlarm = null;
	public GameObject[] ObjJobSlots = null;
    /// <summary>
    /// Six values, 0 through 50 in steps of 10.
    /// </summary>
    public static int[] nSlotOpenLevel = new int[]{ (0*10), (1*10), (2*10), (3*10), (4*10), (5 * 10) };
	
	public UIInteractivePanel PanelSchedularMain = null;
	public UIInteractivePanel PanelSchedularShop = null;
	public UIScrollList ShopScrollList = null;

    /// <summary>
    /// Cached from the running job's shop entry when the list is built; set to null while the list
    /// is rebuilt, so the shop countdown pauses until they are found again.
    /// </summary>
    private SpriteText strShopTimer = null;
    private SpriteText strShopCost = null;
    private AbilityJobListData ShopData = null;
    private UISlider progressShop = null;

    public GameObject PrefabMainSlotDoing = null;
	public GameObject PrefabMainComplete = null;
	public GameObject PrefabJobIconMain = null;
	public GameObject PrefabJobIconShop = null;
	public GameObject PrefabShopSlot = null;
	public GameObject PrefabShopSlotLock = null;
	public GameObject PrefabShopSlotDisable = null;
	public GameObject PrefabInstantProgressBar = null;
	public GameObject PrefabInstantProgressBar_Complete = null;
	
	public UISlider[] SliderTypeValue;
	public GameObject[] ObjTypeMax;

    public SpriteText TextMyCoin = null;
    public SpriteText TextMyCash = null;
	
	/// <summary>
	/// Static, so every instance shares the same four slots. The slot index is also cast to
	/// AbilityEnum.AbilityType throughout, so slot i always trains ability type i.
	/// </summary>
	public static AbilityJobSlot[] JobSlotDatas = new AbilityJobSlot[4];
	
	private GameObject DoingWindoObj;
	private bool IsMainSlotOpen = false;
	private bool IsShopOpen = false;

	/// <summary>
	/// Selected slot, or -1 for none; it also picks the job list the shop shows and the slot that
	/// instant progress bars attach to.
	/// </summary>
	private int nCurSlotIndex = -1;
	
	public string strStatusBarAbilityHeader = "Lv.";
	
	/// <summary>
	/// 2 means a shop open is requested, 1 means the list is being rebuilt, and 0 means idle.
	/// </summary>
	private static int g_nReservCntOpenWindow = 0;
	
	//---------------------------------------------------------------------------------------------------------
	
	void Start()
	{
		ObjSchedularCompleteAlarm.SetActiveRecursively(false);
		
		for(int i=0; i<4; i++)
		{
			// Slots are copied from save data before InitMainSlots, which reads their status to
			// draw the marks.
			JobSlotDatas[i] = new AbilityJobSlot((AbilityJobSlotData)Main.MySaveData.a_AbilityJobData[i]);
		}
		InitMainSlots();
	}
	
	void Update ()
	{
		if(IsMainSlotOpen != false)
		{
			// The shop opens only while the main panel is open; otherwise the request stays at 2
			// until it is. This frame then returns early, skipping every other refresh.
			if(1 < g_nReservCntOpenWindow)
			{
				if(g_nReservCntOpenWindow == 2)
				{
					OpenShopWindow();
					g_nReservCntOpenWindow--;
					return;
				}
			}
		}
		
		// During the tutorial, real completion checks and countdowns are replaced by fixed dummy
		// times.
		if(!Main.g_MissionCheck.CheckInTutorial())
		{
			UpdateCheckDoingJob();
			UpdateDoingShopSlots();
			UpdateDoingSlots();
		}
		else UpdateDummyOnTutorial();
		
		UpdateStatusBar();

        bool bCompleteAlarm = false;
        int TotalCount = 0;
        int DoingCount = 0;

        //Alarm
        for (int i = 0; i < JobSlotDatas.Length; i++)
        {
            if(AbilityEnum.JobSlotStatus.Complete == JobSlotDatas[i].m_Status)
            {
                bCompleteAlarm = true;
            }
            else if(AbilityEnum.JobSlotStatus.Doing == JobSlotDatas[i].m_Status)
            {
                DoingCount++;
            }
            // TotalCount counts slots in any state other than None, and DoingCount counts only
            // running ones, so the button reads for example "1/3".
            if (AbilityEnum.JobSlotStatus.None != JobSlotDatas[i].m_Status)
            {
                TotalCount++;
            }
        }
        if (bCompleteAlarm == true)
        {
            if (false == ObjSchedularCompleteAlarm.active)
            {
                // The alarm is shown only if its parent is active, so it does not appear on a
                // hidden menu.
                ObjSchedularCompleteAlarm.SetActiveRecursively(ObjSchedularCompleteAlarm.transform.parent.gameObject.active);
            }
        }
        else
        {
            if(true == ObjSchedularCompleteAlarm.active)
            {
                ObjSchedularCompleteAlarm.SetActiveRecursively(false);
            }
        }
        
		if (null != ButtonSchedular)
        {
            ButtonSchedular.Text = DoingCount + "/" + TotalCount;
        }
		UpdateAllMainSlotSelection();
		UpdateAllMainSlotProgressBar();

        OnPressBackKey();
	}
	
	void OnPressBackKey()
	{

	}
	
	//---------------------------------------------------------------------------------------------------------
	
	void UpdateDummyOnTutorial()
	{
		// Only the timer is overwritten; the cost text is checked but left as it is.
		if(null != strShopTimer && null != strShopCost)
		{
			strShopTimer.Text = "01:00:00";
		}
		int nIndex = 0;
		foreach(GameObject ObjJobSlot in ObjJobSlots)
		{
			if(	JobSlotDatas[nIndex].m_Status == AbilityEnum.JobSlotStatus.Doing)
			{
				SpriteText[] Spr = ObjJobSlot.GetComponentsInChildren<SpriteText>(true);
				foreach(SpriteText spr in Spr)
				{
					if(spr.name == "Complete_TimeValue")
					{
						spr.Text = "01:00:00";
					}
				}
			}
			nIndex++;
		}
	}
	
	void UpdateDoingShopSlots()
	{
		// The shop fields are null until the running job's entry has been built, and nCurSlotIndex
		// is -1 when no slot is selected.
		if(null == strShopTimer || null == strShopCost || null == progressShop)
			return;
		if(nCurSlotIndex == -1)
			return;
		
		TimeSpan remainCompleteTime = JobSlotDatas[nCurSlotIndex].GetRemainCompleteTime();
		TimeSpan progressTime = JobSlotDatas[nCurSlotIndex].GetProgressTime();
		// Total duration is rebuilt as remaining plus elapsed, so the ratio below is the fraction
		// done.
		TimeSpan totalTime = remainCompleteTime + progressTime;
		
		SpriteText targetText = strShopTimer;
		UISlider targetProgressBar = progressShop;
		SpriteText targetCash = strShopCost;
		
		if(remainCompleteTime.TotalMilliseconds <= 0.0)
		{
			targetText.Text = "00:00:00";
		}
		else
		{
			targetText.Text = string.Format("{0:00}:{1:00}:{2:00}",
			remainCompleteTime.Hours, remainCompleteTime.Minutes, remainCompleteTime.Seconds);
		}
		
		targetProgressBar.Value = (float)(progressTime.TotalSeconds / totalTime.TotalSeconds);
		
		// The finish-now price falls with progress in steps of 10: with a price of 100 at progress
		// 0.37, 37 rounds down to 30 and the text shows 70. PressInstantComplete later parses this
		// text as the amount to charge.
		float fValue = ShopData.m_nCompleteCash;
		int nCashValue = (int)(fValue * targetProgressBar.Value);
		nCashValue -= nCashValue % 10;
		int nCashText = (int)fValue - nCashValue;
		targetCash.Text = nCashText.ToString();
	}
	
	void UpdateDoingSlots()
	{
		int nIndex = 0;
		foreach(GameObject ObjJobSlot in ObjJobSlots)
		{
			if(	JobSlotDatas[nIndex].m_Status == AbilityEnum.JobSlotStatus.Doing)
			{
				// Searches inactive children as well, so the label is updated even while hidden.
				SpriteText[] Spr = ObjJobSlot.GetComponentsInChildren<SpriteText>(true);
				foreach(SpriteText spr in Spr)
				{
					if(spr.name == "Complete_TimeValue")
					{
						TimeSpan remainCompleteTime = JobSlotDatas[nIndex].GetRemainCompleteTime();
						if(remainCompleteTime.TotalMilliseconds <= 0.0)
						{
							spr.Text = "00:00:00";
						}
						else
						{
							spr.Text = string.Format("{0:00}:{1:00}:{2:00}",
							remainCompleteTime.Hours, remainCompleteTime.Minutes, remainCompleteTime.Seconds);
						}
					}
				}
			}
			nIndex++;
		}
	}
	
	void UpdateStatusBar()
	{
		if(null != TextMyCoin)
		{
			TextMyCoin.Text = Main.MySaveData.Coin.ToString();
		}
		if(null != TextMyCash)
		{
			TextMyCash.Text = Main.MySaveData.Cash.ToString();
		}
		
		for(int i=0; i<4; i++)
		{
			// Exp percent is on a 0–100 scale; sliders take 0–1.
			SliderTypeValue[i].Value = Main.MySaveData.GetAbilityExpPercent((AbilityEnum.AbilityType)i) / 100.0f; 
			SliderTypeValue[i].Text = strStatusBarAbilityHeader + Main.MySaveData.GetAbilityLevel((AbilityEnum.AbilityType)i).ToString();
			// The MAX marker is shown for abilities at the table's maximum level and hidden
			// otherwise.
			if(Main.MySaveData.GetAbilityLevel((AbilityEnum.AbilityType)i) >= Main.g_AbilityExpTable.MAX_LEVEL)
			{
				ObjTypeMax[i].SetActiveRecursively(true);
			}
			else
			{
				if(ObjTypeMax[i].active != false)
				{
					ObjTypeMax[i].SetActiveRecursively(false);
				}
			}
		}
	}

	void UpdateCheckDoingJob()
	{
		for(int i=0; i<4; i++)
		{
			// A running job is finished once its completion date is at or before the game's global
			// time; the mark, status, save and analytics event follow in that order.
			if(	JobSlotDatas[i].m_Status == AbilityEnum.JobSlotStatus.Doing && 
				JobSlotDatas[i].m_dateComplete <= Main.GlobalTime)
			{
				ApplyMainSlotMark(ObjJobSlots[i], i, AbilityEnum.JobSlotStatus.Complete);
				JobSlotDatas[i].m_Status = AbilityEnum.JobSlotStatus.Complete;
				SaveJobSlot(i);
				
				AbilityJobListData dataJob = null;
				Main.g_AbilityJobListTable.LookupData(JobSlotDatas[i].m_nDoingJobNo, ref dataJob);
				SendFlurryEvent_CompleteJob(dataJob, false);
			}
		}
	}
	
	/// <summary>
	/// Logs the job name with its ability name appended, using the same string indices
	/// InitMainSlots uses for the ability labels, plus the job index under "Total" and "Total_ID".
	/// Finishing early also logs both under "FinishNow".
	/// </summary>
	private void SendFlurryEvent_CompleteJob(AbilityJobListData data, bool bFinishNow)
	{
		string strEventType = "Game_SelfDEV";
		string strLogPram = "Total";
		String strJobName = null;

		strJobName = Main.g_StringDataTable.GetStringData(data.m_nStringIndex);
		
		switch(data.m_nType)
		{
		case AbilityEnum.AbilityType.Strength			: strJobName += "(" + Main.g_StringDataTable.GetStringData(497) +")"; break;
		case AbilityEnum.AbilityType.Acting				: strJobName += "(" + Main.g_StringDataTable.GetStringData(498) +")"; break;
		case AbilityEnum.AbilityType.Talk				: strJobName += "(" + Main.g_StringDataTable.GetStringData(499) +")"; break;
		case AbilityEnum.AbilityType.Charm				: strJobName += "(" + Main.g_StringDataTable.GetStringData(500) +")"; break;
		}
		
		ModulePlugin.g_flurry.logEvent(strEventType, strLogPram, strJobName);
		ModulePlugin.g_flurry.logEvent(strEventType, strLogPram+"_ID", data.m_nIndex.ToString());
		if(bFinishNow == true)
		{
			strLogPram = "FinishNow";
			ModulePlugin.g_flurry.logEvent(strEventType, strLogPram, strJobName);
			ModulePlugin.g_flurry.logEvent(strEventType, strLogPram+"_ID", data.m_nIndex.ToString());
		}
	}
	
	void UpdateAllMainSlotSelection()
	{
		int i=0;
		GameObject icon_select = null;
		foreach(GameObject ObjJobSlot in ObjJobSlots)
		{
			// Only the selected slot shows its check icon; every other slot's renderer is turned
			// off.
			icon_select = ObjJobSlot.transform.FindChild("icon_Check_Select").gameObject;
			
			if(nCurSlotIndex == i)
			{
				icon_select.renderer.enabled = true;
			}
			else
			{
				icon_select.renderer.enabled = false;
			}
			i++;
		}
	}
	
	void UpdateAllMainSlotProgressBar()
	{
		// Instant bars are found by tag, and their name "InstantProgressBar_slot_index" from
		// CreateInstantProgressBar tells which slot and which job they belong to.
		GameObject[] AllProgressBar = GameObject.FindGameObjectsWithTag("SchedularInstantProgressBar"); 
		foreach(GameObject ProgressObj in AllProgressBar)
		{	
			UISlider slider = ProgressObj.GetComponentInChildren<UISlider>();
			if(null != slider)
			{
				String[] strIndexs = ProgressObj.gameObject.name.Split('_');
				int nSlotIndex = Int32.Parse(strIndexs[1]);
				uint nJobIndex = UInt32.Parse(strIndexs[2]);
				
				// The bar runs for two seconds: each frame adds deltaTime * 1000 / 2000, so at 60
				// frames per second about 0.0083 per frame. A value of exactly 0 marks the bar's
				// first frame, when the deferred state change is applied.
				float fCurrentValue = slider.Value * 2000;
				if(slider.Value == 0.0f)
				{
					if(JobSlotDatas[nSlotIndex].m_Status == AbilityEnum.JobSlotStatus.ProgressDoing)
					{
						// A running-job bar starts the chosen job here; job index 0 is skipped.
						if(nJobIndex != 0 && JobSlotDatas[nSlotIndex].DoJob(nJobIndex) != false)
						{
							SaveJobSlot(nSlotIndex);
							
							String strStatusBarString = System.String.Format(Main.g_StringDataTable.GetStringData(1001), Main.g_StringDataTable.GetStringData(Main.g_AbilityJobListTable.GetStringIndex(nJobIndex)));
						}
					}
					else if(JobSlotDatas[nSlotIndex].m_Status == AbilityEnum.JobSlotStatus.ProgressComplete)
					{
                        
						JobSlotDatas[nSlotIndex].m_Status = AbilityEnum.JobSlotStatus.Complete;
						// The mission counter index is the job number minus one, so job 3
						// increments counter 2.
						Main.MySaveData.m_MissionData.IncreaseAbilityCount((int)JobSlotDatas[nSlotIndex].m_nDoingJobNo - 1);
						Main.MySaveData.SaveMission();
					
						// After DoComplete the slot returns to Wait, both marks are hidden and the
						// exp text is redrawn.
						JobSlotDatas[nSlotIndex].DoComplete();
					
						ApplyMainSlotMark(ObjJobSlots[nSlotIndex], nSlotIndex, AbilityEnum.JobSlotStatus.Wait);
						JobSlotDatas[nSlotIndex].m_Status = AbilityEnum.JobSlotStatus.Wait;
						RefreshMainSlotExp(ObjJobSlots[nSlotIndex], (AbilityEnum.AbilityType)nSlotIndex);
					}
					SaveJobSlot(nSlotIndex);
				}
				slider.Value = (fCurrentValue + Time.deltaTime * 1000) / 2000;
				// When the bar is full, the slot shows its running mark or plays the completion
				// sound. The shop is then requested again and the bar is destroyed, so it is not
				// processed twice.
				if(slider.Value == 1.0f)
				{
					if(strIndexs.Length > 1)
					{
						if(JobSlotDatas[nSlotIndex].m_Status == AbilityEnum.JobSlotStatus.Doing)
						{
							ApplyMainSlotMark(ObjJobSlots[nSlotIndex], nSlotIndex, AbilityEnum.JobSlotStatus.Doing);
						}
						else if(JobSlotDatas[nSlotIndex].m_Status == AbilityEnum.JobSlotStatus.Wait)
						{
							AudioManager.Play(EffectIndex.Index.Schedular_Complete_Alram);
						}
						g_nReservCntOpenWindow = 2;
					}
					MyUtil.DeleteObject(ProgressObj.gameObject);
				}
			}
		}
		
	}
	
	//---------------------------------------------------------------------------------------------------------
	
	void InitMainSlots()
	{
		// Ability name labels are matched by substring of their object names.
		SpriteText[] textAll = PanelSchedularMain.GetComponentsInChildren<SpriteText>(true);
		foreach(SpriteText spr in textAll)
		{
			if(spr.name.IndexOf("TEXT_Name_Str") >= 0)
			{
				spr.Text = Main.g_StringDataTable.GetStringData(497);
			}
			else if(spr.name.IndexOf("TEXT_Name_Act") >= 0)
			{
				spr.Text = Main.g_StringDataTable.GetStringData(498);
			}
			else if(spr.name.IndexOf("TEXT_Name_Spe") >= 0)
			{
				spr.Text = Main.g_StringDataTable.GetStringData(499);
			}
			else if(spr.name.IndexOf("TEXT_Name_Cha") >= 0)
			{
				spr.Text = Main.g_StringDataTable.GetStringData(500);
			}
		}

		for(int i=0; i<4; i++)
		{
			GameObject ObjJobSlot = ObjJobSlots[i];
			
			ApplyMainSlotMark(ObjJobSlot, i, JobSlotDatas[i].m_Status);
			
			UIButton slotButton = (UIButton)ObjJobSlot.GetComponent("UIButton");
			// The button carries its slot index, which PressMainSlot reads back.
			slotButton.data = i;
			slotButton.SetValueChangedDelegate(PressMainSlot);
			
			RefreshMainSlotExp(ObjJobSlot, (AbilityEnum.AbilityType)i);
		}
	}
	
	void RefreshMainSlotExp(GameObject ObjJobSlot, AbilityEnum.AbilityType nType)
	{
		SpriteText[] childTexts = ObjJobSlot.GetComponentsInChildren<SpriteText>(true);
		foreach(SpriteText text in childTexts)
		{
			if(text.name.IndexOf("TEXT_EXPValue") >= 0)
			{
				if(Main.MySaveData.GetAbilityLevel(nType) >= Main.g_AbilityExpTable.MAX_LEVEL)
				{
					text.Text = string.Empty;
				}
				else
				{
					text.Text = Main.MySaveData.GetAbillityExpInLevel(nType).ToString() +"/"+ Main.MySaveData.GetAbillityNextLevelupExp(nType).ToString();
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides the complete and running marks under a slot. Existing marks are found by
	/// their instantiated-clone names and reused; a mark is created from its prefab only when none
	/// exists. None changes nothing.
	/// </summary>
	void ApplyMainSlotMark(GameObject container, int index, AbilityEnum.JobSlotStatus status)
	{
		switch(status)
		{
		case AbilityEnum.JobSlotStatus.None : 
		break;
		case AbilityEnum.JobSlotStatus.Complete :
			{
				Transform child_complete = container.transform.FindChild("Schedular_Complete(Clone)");
				if(child_complete)
				{
					child_complete.gameObject.SetActiveRecursively(true);
				}
				else
				{
					GameObject ObjComplete = (GameObject)GameObject.Instantiate(PrefabMainComplete);
					ObjComplete.transform.parent = container.transform;
					// The prefab's own position acts as an offset from the slot.
					ObjComplete.transform.position = container.transform.position + ObjComplete.transform.position;
				}
				
				Transform child_doing = container.transform.FindChild("Schedular_Status_Doing(Clone)");
				if(child_doing)
				{
					child_doing.gameObject.SetActiveRecursively(false);
				}
			}
		break;
		case AbilityEnum.JobSlotStatus.Doing :
			{
				Transform child_doing = container.transform.FindChild("Schedular_Status_Doing(Clone)");
				if(child_doing)
				{
					child_doing.gameObject.SetActiveRecursively(true);
				}
				else
				{
					GameObject ObjMainSlotDoing = (GameObject)GameObject.Instantiate(PrefabMainSlotDoing);
					ObjMainSlotDoing.transform.parent = container.transform;
					ObjMainSlotDoing.transform.position = container.transform.position + ObjMainSlotDoing.transform.position;
				}
			}
		break;
		case AbilityEnum.JobSlotStatus.Wait :
			{
				Transform child_complete = container.transform.FindChild("Schedular_Complete(Clone)");
				if(child_complete)
				{
					child_complete.gameObject.SetActiveRecursively(false);
				}
				
				Transform child_doing = container.transform.FindChild("Schedular_Status_Doing(Clone)");
				if(child_doing)
				{
					child_doing.gameObject.SetActiveRecursively(false);
				}
			}
		break;
		}
	}
	
	public void PressMainSlot(IUIObject obj)
	{
		// The tutorial step advances even when the press is then ignored.
		Main.g_MissionCheck.GoNextStepTutorialClick();
		
		if(0 < g_nReservCntOpenWindow)
		{
			return;
		}
		
		// Presses are ignored while any instant bar is part way through, that is strictly between
		// 0 and 1.
		GameObject[] AllProgressBar = GameObject.FindGameObjectsWithTag("SchedularInstantProgressBar"); 
		foreach(GameObject ProgressObj in AllProgressBar)
		{
			UISlider slider = ProgressObj.GetComponentInChildren<UISlider>();
			if(null != slider)
			{
				if(0.0f < slider.Value && slider.Value < 1.0f)
				return;
			}
		}
		
		UIButton btn = (UIButton)obj;
		int nIndex = (int)btn.data;
		DoPressMainSlot(nIndex);
	}
	
	void DoPressMainSlot(int index)
	{
		// Slots whose ability is at maximum level do not respond.
		if(Main.MySaveData.GetAbilityLevel((AbilityEnum.AbilityType)index) >= Main.g_AbilityExpTable.MAX_LEVEL)
		{
			return;
		}
		
		if(nCurSlotIndex != -1)
		{
			CloseShopWindow();
		}
		
		// The slot's own state decides the result: open the shop, which is deferred to Update
		// through the request counter, or play a completion bar; any other result changes nothing
		// here.
		AbilityEnum.Do nResult = JobSlotDatas[index].DoClick();
		switch(nResult)
		{
		case AbilityEnum.Do.OpenShopWindow :
			nCurSlotIndex = index;
			
			g_nReservCntOpenWindow = 2;
		break ;
		
		case AbilityEnum.Do.ProgressComplete :
			nCurSlotIndex = index;
			CreateInstantProgressBar(AbilityEnum.JobSlotStatus.ProgressComplete, index);
		break ;
		
		default :
			NonSelectMainSlotButton();
		break;
		}
	}

	void NonSelectMainSlotButton()
	{
		
	}
	//---------------------------------------------------------------------------------------------------------
	void OpenShopWindow()
	{
		// Guards against opening twice; the list is rebuilt for the selected slot's ability type.
		if(IsShopOpen == false)
		{
			IsShopOpen = true;
			
			ShopScrollList.ScrollPosition = 0.0f;
			StartCoroutine(recreateSchedularShopList((AbilityEnum.AbilityType)nCurSlotIndex));

            PanelSchedularShop.Reveal();

			AudioManager.Play(EffectIndex.Index.Schedular_Open);
		}
	}

	/// <summary>
	/// Rebuilds the shop list for one ability type. It waits nine frames after clearing before
	/// building and three frames after, then sets the request counter to 0, which lets slot presses
	/// through again.
	/// </summary>
	IEnumerator recreateSchedularShopList(AbilityEnum.AbilityType nType)
	{
		ShopScrollList.ClearList(true);
		
		strShopTimer = null;
		strShopCost = null;
		progressShop = null;
		
		yield return null;
		yield return null;
		yield return null;
		
		yield return null;
		yield return null;
		yield return null;
		
		yield return null;
		yield return null;
		yield return null;
		
		ArrayList itemDatas = new ArrayList();
		// Each job in the table for this type becomes one list entry with coin, exp, icon and
		// ability-gain children at fixed local offsets.
		Main.g_AbilityJobListTable.GetDatas(nType, ref itemDatas);
		
		UIListItemContainer listContainer = null;
		GameObject listObj = null;
		int nCount = 1;
		foreach(AbilityJobListData listData in itemDatas)
		{
            
			GameObject ObjItemSlot = (GameObject)GameObject.Instantiate(PrefabShopSlot);
			//coin
			{
				GameObject ObjCoinText = CreateShopCoinText(listData.m_nRewardCoin);
				ObjCoinText.transform.parent = ObjItemSlot.transform;
				ObjCoinText.transform.localPosition = new Vector3(72.55273f, -29.0672f, -1.1f);
			}
			//exp
			{
				GameObject ObjExpText = CreateShopExpText(listData.m_nExp);
				ObjExpText.transform.parent = ObjItemSlot.transform;
				ObjExpText.transform.localPosition = new Vector3(-38.44946f, -21.8f, -1.1f);
			}
			//icon
			{
				GameObject Object = CreateShopIcon(listData.m_nIndex, (listData.m_nIndex == JobSlotDatas[(int)nType].m_nDoingJobNo));
				Object.transform.parent = ObjItemSlot.transform;
				Object.transform.localPosition = MyUtil.GetObjectPosition(PrefabJobIconShop);
			}
			//others info
			{
				GameObject ObjIconList = CreateShopAbility(Vector3.zero, listData);
				ObjIconList.transform.parent = ObjItemSlot.transform;
				ObjIconList.transform.localPosition = new Vector3(-8.0f, 36.8f, -1.35f);
			}
			//Doing?
			GameObject ObjDoing = ObjItemSlot.transform.FindChild("Status_item_info").gameObject;
			//moving to top depth
			ObjDoing.transform.Translate(new Vector3(0, 0, 5.0f));
			
			// While a job runs, its entry is wired for finish-now and its cost, timer and gauge
			// are cached for UpdateDoingShopSlots; every other entry gets the disabled overlay.
			if(JobSlotDatas[(int)nType].m_Status == AbilityEnum.JobSlotStatus.Doing)
			{	
				if(listData.m_nIndex == JobSlotDatas[(int)nType].m_nDoingJobNo)
				{
					ShopData = listData;
					//moving to bottom depth
					ObjDoing.transform.Translate(new Vector3(0, 0, -5.0f));
					
					UIButton[] AllButtons = ObjDoing.GetComponentsInChildren<UIButton>(true);
					foreach(UIButton btn in AllButtons)
					{
						if(btn.name == "BTN_FinishNow")
						{
							btn.SetValueChangedDelegate(PressInstantComplete);
							// The finish-now button carries the slot index, not a job index.
							btn.data = (int)nType;
						}
					}
					SpriteText[] Spr = ObjDoing.GetComponentsInChildren<SpriteText>(true);
					foreach(SpriteText spr in Spr)
					{
						if(spr.name == "Text_CashValue")
						{
							spr.Text = listData.m_nCompleteCash.ToString();
							strShopCost = spr;
						}
						else if(spr.name == "Text_ProgressTime")
						{
							strShopTimer = spr;
						}
					}
					UISlider[] Sliders = ObjDoing.GetComponentsInChildren<UISlider>(true);
					foreach(UISlider slider in Sliders)
					{
						if(slider.name == "Gauge_Time")
						{
							progressShop = slider;
						}
					}
				}
				else
				{	//fadeout disable
					GameObject ObjDisable = (GameObject)GameObject.Instantiate(PrefabShopSlotDisable);
					ObjDisable.transform.parent = ObjItemSlot.transform;
				}
			}
			else
			{
				//max level
				if(Main.MySaveData.GetAbilityLevel(listData.m_nType) >= Main.g_AbilityExpTable.MAX_LEVEL)
				{
					GameObject ObjDisable = (GameObject)GameObject.Instantiate(PrefabShopSlotDisable);
					ObjDisable.transform.parent = ObjItemSlot.transform;
				}
				//lock
				if(Main.g_AbilityJobListTable.isLocked(listData))
				{
					GameObject ObjLock = (GameObject)GameObject.Instantiate(PrefabShopSlotLock);
					ObjLock.transform.parent = ObjItemSlot.transform;
				}
			}
			
			SpriteText[] ObjTextValue = ObjItemSlot.GetComponentsInChildren<SpriteText>(true);
			foreach(SpriteText Spr in ObjTextValue)
			{
				if(Spr.name.IndexOf("CostValue") >= 0)
				{
					Spr.Text = listData.m_nCostCoin.ToString();
				}
				else if(Spr.name.IndexOf("Status_Name") >= 0)
				{
					Spr.Text = Main.g_StringDataTable.GetStringData(listData.m_nStringIndex);
				}
				else if(Spr.name.IndexOf("TimeValue") >= 0)
				{
                    Spr.Text = listData.m_nTaskTimeMin + "Min";
				}
                else if (Spr.name.IndexOf("Text_LvValue") == 0)
				{
					Spr.Text = listData.m_nReqLevel.ToString();
				}
			}
			
			UIButton itemSlotList = ObjItemSlot.GetComponentInChildren<UIButton>();
			// The entry button carries the job index for ShopSlotSelect.
			itemSlotList.data = listData.m_nIndex;
			itemSlotList.SetValueChangedDelegate(ShopSlotSelect);
			
			// Wrapper objects are numbered from 1: ItemSlot1, ItemSlot2 and so on.
			listObj = new GameObject("ItemSlot" + nCount.ToString());
			listContainer = listObj.AddComponent<UIListItemContainer>();
			
			listContainer.MakeChild(ObjItemSlot);
			ShopScrollList.AddItem(listObj);
			nCount++;
		}
      
		yield return null;
		yield return null;
		yield return null;

		g_nReservCntOpenWindow = 0;



	}
	
	GameObject CreateShopCoinText(uint coinValue)
	{
		GameObject IconObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Scheduler/Icon_Coin"));
		
		SpriteText label = IconObj.GetComponentInChildren<SpriteText>();
		label.Text = coinValue.ToString();
		
		return IconObj;
	}
	
	GameObject CreateShopExpText(uint expValue)
	{
		GameObject IconObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Scheduler/Icon_Exp"));
		
		SpriteText label = IconObj.GetComponentInChildren<SpriteText>();
		label.Text = expValue.ToString();

		return IconObj;
	}
	
	GameObject CreateShopIcon(uint jobNo, bool bDoing)
	{
		// The icon prefab path is the job number plus "_Doing" or "_Shop", for example job 5 loads
		// "5_Shop".
		if(bDoing == true )
		{
			GameObject ObjJobIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Scheduler/Icon_Status/"+jobNo.ToString()+"_Doing"));
			return ObjJobIcon;
		}
		else
		{
			GameObject ObjJobIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Scheduler/Icon_Status/"+jobNo.ToString()+"_Shop"));
			return ObjJobIcon;
		}
	}
	
	/// <summary>
	/// Places one "+exp" icon for each ability with a positive gain, 52 units apart and centred on
	/// the root: with three gains the first x is -52, giving -52, 0 and 52; with one it sits at 0.
	/// </summary>
	GameObject CreateShopAbility(Vector3 pos, AbilityJobListData listData)
	{
		int nAbilityCount = 0;
		GameObject ObjRoot = new GameObject();
		
		ObjRoot.transform.position = pos;
		
		AbilityEnum.AbilityType[] AbilityIndex = new AbilityEnum.AbilityType[4];
		for(int index=0; index<4; index++)
		{
			if(listData.m_nAbilityExp[index] > 0)
			{
				AbilityIndex[nAbilityCount] = (AbilityEnum.AbilityType)index;
				nAbilityCount++;
			}
		}
			
		pos.x = 0.0f;
		if(nAbilityCount > 1)
		{
			pos.x -= 52.0f * (nAbilityCount-1) / 2;
		}
		string[] strNames = {"Str", "Act", "Spe", "Cha"};
			
		for(int i=0; i<nAbilityCount; i++)
		{
			GameObject IconObj = (GameObject)GameObject.Instantiate( Resources.Load("Prefabs/Scheduler/icon_"+strNames[(int)AbilityIndex[i]]) );
			IconObj.transform.parent = ObjRoot.transform;
			IconObj.transform.localPosition = new Vector3(pos.x, 0, 0); 
			pos.x += 52.0f;
				
			SpriteText label = IconObj.GetComponentInChildren<SpriteText>();
			label.Text = "+" + listData.m_nAbilityExp[(int)AbilityIndex[i]].ToString(); 
		}
			
		return ObjRoot;
	}
	
	void CloseShopWindow()
	{
		// Closing clears the request counter but keeps the selected slot.
		if(IsShopOpen != false)
		{
            PanelSchedularShop.Hide();

			IsShopOpen = false;
			g_nReservCntOpenWindow = 0;
			
		}
	}
	
	void SchedularButtonPress()
	{
		if(Main.g_MissionCheck.CheckInTutorial())
		{
			short nTutorialCount = Main.MySaveData.m_MissionData.m_nTutorialCount;
			// Tutorial steps 27 to 32 inclusive disable the auto-check for step 28.
			if(27 <= nTutorialCount && nTutorialCount <= 32)
			{
				Main.DisableTutorialAutoCheckOnOneClick(28);
			}
		}
		
		StreetMain.menuState = StreetMain.StreetMenuState.Schedular;
		PanelSchedularMain.Reveal();
		IsMainSlotOpen = true;
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.Schedular);

		// Opening the menu selects slot 0 and requests its shop, which Update opens on a later
		// frame now that the main panel is open.
		nCurSlotIndex = 0;
		g_nReservCntOpenWindow = 2;
	}
	
	public void SchedularMainClosePress()
	{

			PanelSchedularMain.Hide();
			// With the main panel marked closed, a pending shop request is no longer acted on.
			IsMainSlotOpen = false;
			CloseShopWindow();
			NonSelectMainSlotButton();

			StreetMain.menuState = StreetMain.StreetMenuState.Normal;
	}
	
	void SchedularShopClosePress()
	{
		CloseShopWindow();
		NonSelectMainSlotButton();
	}
	
	public void ShopSlotSelect(IUIObject obj)
	{
		Main.g_MissionCheck.GoNextStepTutorialClick();
		
		UIButton buttonSelected = (UIButton)obj;
		uint nJobIndex = (uint)buttonSelected.data;
		
		AbilityJobListData dataSelect = new AbilityJobListData();
		Main.g_AbilityJobListTable.LookupData(nJobIndex, ref dataSelect);
		
		// A locked job shows a popup and spends nothing.
		if(Main.g_AbilityJobListTable.isLocked(dataSelect))
		{
			PopupTask.LoadPopup("POPUP_STR_NOTENOUGHLevel_OK");
			return;
		}
		if (!Main.MySaveData.SpendCoin(dataSelect.m_nCostCoin, true))
		{
			return ;
		}
		// The log records before and after balances; the coins are already spent, so before is
		// Coin plus the cost. With 400 left after paying 100, it logs 500 and 400.
		int amount = -(int)dataSelect.m_nCostCoin;
		MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CoinChange, amount, (int)(Main.MySaveData.Coin - amount), (int)(Main.MySaveData.Coin), MyUtil.LogActionInfo.SelfDevStart, dataSelect.m_nIndex.ToString());
		
		// The job index, not the slot index, is encoded in the bar name; the job starts on the
		// bar's first frame.
		CreateInstantProgressBar(AbilityEnum.JobSlotStatus.ProgressDoing, (int)nJobIndex);
		
		CloseShopWindow();
		NonSelectMainSlotButton();
    }
    
	void CreateInstantProgressBar(AbilityEnum.JobSlotStatus status, int index)
	{
		// A bar always needs a selected slot to attach to.
		if(nCurSlotIndex == -1)
			return;

		GameObject PrefabInstant = null;
		if(AbilityEnum.JobSlotStatus.ProgressDoing == status)
		{
			PrefabInstant = (GameObject)GameObject.Instantiate(PrefabInstantProgressBar);
		}
		else if(AbilityEnum.JobSlotStatus.ProgressComplete == status)
		{
			PrefabInstant = (GameObject)GameObject.Instantiate(PrefabInstantProgressBar_Complete);
		}
		// UpdateAllMainSlotProgressBar parses this name, so the underscore-separated layout must
		// stay as it is.
		PrefabInstant.name = "InstantProgressBar_"+nCurSlotIndex.ToString()+"_"+index.ToString();
		PrefabInstant.transform.parent = ObjJobSlots[nCurSlotIndex].transform;
		PrefabInstant.transform.position = ObjJobSlots[nCurSlotIndex].transform.position + PrefabInstant.transform.position;
		
	
		
		// The transition status tells the bar which action to perform on its first frame.
		JobSlotDatas[nCurSlotIndex].m_Status = status;

		NonSelectMainSlotButton();
		
	}
	void SaveJobSlot(int index)
	{
		// -1 means no slot and is ignored.
		if(index == -1)
			return;
		
		Main.MySaveData.a_AbilityJobData[index] = JobSlotDatas[index];
		
		Main.MySaveData.SaveNormal();
		Main.MySaveData.SaveAbilityJob();
		// Mission progress is checked after each saved slot change.
		Main.g_MissionCheck.Check();
	}
	
	void PressInstantComplete(IUIObject obj)
	{
		Main.g_MissionCheck.GoNextStepTutorialClick();
		
		UIButton buttonSelected = (UIButton)obj;
		int slotIndex = (int)buttonSelected.data;
		
		AbilityJobListData dataJob = new AbilityJobListData();
		Main.g_AbilityJobListTable.LookupData(JobSlotDatas[slotIndex].m_nDoingJobNo, ref dataJob);
		
		// The charge is the number currently shown, which falls as the job progresses.
		if(Main.MySaveData.SpendCash(uint.Parse(strShopCost.Text), true))
		{
			NonSelectMainSlotButton();
			Main.MySaveData.m_MissionData.m_bAbilityJobInstanceComplete = true;
			
			CloseShopWindow();

			ApplyMainSlotMark(ObjJobSlots[slotIndex], slotIndex, AbilityEnum.JobSlotStatus.Complete);
			JobSlotDatas[slotIndex].m_Status = AbilityEnum.JobSlotStatus.Complete;
			SaveJobSlot(slotIndex);

			SendFlurryEvent_CompleteJob(dataJob, true);
			
			// As with coins, the before balance is the remaining cash plus the amount just spent.
			int amount = -int.Parse(strShopCost.Text);
			MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CashChange, amount, (int)(Main.MySaveData.Cash - amount), (int)(Main.MySaveData.Cash), MyUtil.LogActionInfo.SelfDevDone, JobSlotDatas[slotIndex].m_nDoingJobNo.ToString());
		}
	}
}
