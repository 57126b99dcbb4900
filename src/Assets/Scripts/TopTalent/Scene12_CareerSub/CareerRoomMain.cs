/*
 * Runs the career job selection screen: a scrolling list of job slots, a career map opened for the
 * chosen job, and a banner ad. Start builds the list once, and if the flag
 * Main.g_bCareerDoComplete is set it first pays out the result of the job that was just finished.
 * Picking a slot checks lock and style rules, then stores the job in Main.g_CareerKindData and
 * opens the map. Every frame, Update shows or hides the ad from global flags and, when
 * Main.g_bCareerDoRestore is set, restores the map once. Star marks on each slot come from the
 * reward records kept in the career save data.
 */
using UnityEngine;

public class CarrerRoomMain : CharacterView
{
    public UIScrollList CareerScrollList;
    public GameObject CareerSlot;
    public GameObject CareerEndMark;
    public GameObject CareerLockMark;
    public UIInteractivePanel CareerMap;
    public GameObject ObjStarMark;
    public GameObject ObjStarMarkHalf;
    public GameObject ObjReqAbillityMark_Str;
    public GameObject ObjReqAbillityMark_Act;
    public GameObject ObjReqAbillityMark_Cha;
    public GameObject ObjReqAbillityMark_Spe;

    /// <summary>
    /// Found under CareerMap in Start; ShopSlotSelect and restoreMapState both use it, so neither
    /// may run before Start.
    /// </summary>
    CarrerMapControl scriptMap;
    bool m_bfirstRun = true;

    void Start()
    {
        Init();
        AssetBundle _assetBundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;

        GameObject obj = Instantiate(_assetBundle.Load("obj_Room_FloorCareer", typeof(GameObject))) as GameObject;

        // Must be found before the restore path in Update calls scriptMap.restoreState.
        scriptMap = CareerMap.GetComponentInChildren<CarrerMapControl>();

        Main.g_MyCharacter.SetVisibleWearItem(EnumList.ItemGroup.Bag, true);

        // Reads Main.g_CareerKindData, the global that ShopSlotSelect sets before the map is
        // opened, so the payout goes to the job picked on the last visit.
        if (Main.g_bCareerDoComplete)
        {
            showCareerComplete();
			Main.g_bCareerDoComplete = false;
        }

        // Built after any payout, so the new reward record already shows as a star on the matching
        // slot.
        createCareerJobs();

        int nLeft = 10;
        // The ad is placed 10 in from the left and 3 above the medium-rectangle value the plugin
        // returns.
        int nBottom = ModulePlugin.g_Mopub.getScreenSize(ModulePlugin.ADBANNER_SIZE.MEDIUM_RECTANGLE) - 3;
        ModulePlugin.g_Mopub.setAdProperty(ModulePlugin.m_nMopubSize, nLeft, nBottom, 6);

		// Set true here and cleared only when no restore is pending; on the restore path it stays
		// true, so Update keeps the ad hidden and restoreMapState calls ShowMap(true).
		Main.g_bCareerMapOpen = true;

		if( false == Main.g_bCareerDoRestore)
		{
			if( Main.g_MissionCheck.CheckInTutorial() )
			{
				short nTutorialCount = Main.MySaveData.m_MissionData.m_nTutorialCount;
				// Tutorial counts 1 to 16 inclusive take this branch; 0 and 17 or more do not.
				if( 0 < nTutorialCount && 17 > nTutorialCount )
				{
					Main.DisableTutorialAutoCheckOnOneClick((int)EnumList.NetCommand.TutorialNext);
				}

			}

			Main.g_bCareerMapOpen = false;
		}	
    }

    /// <summary>
    /// Last visibility sent to the ad plugin; Update compares against it so the plugin is called
    /// only when the state changes, not every frame.
    /// </summary>
    public static bool m_bNowShowAD = false;
    void OnApplicationPause(bool pause)
    {
        // On resume, sends the recorded visibility to the plugin again.
        if (!pause)
        {
            ShowAD(m_bNowShowAD);
        }
    }

    /// <summary>
    /// Static, so it also works with no instance; it always records the new state, even if the
    /// plugin call has no effect.
    /// </summary>
    public static void ShowAD(bool nShow)
    {
        
        if (nShow)
        {
            ModulePlugin.g_Mopub.setVisible(ModulePlugin.m_nMopubSize, (int)ModulePlugin.VISIBLE_COMMAND.VISIBLE_ON);
        }
        else
        {
            ModulePlugin.g_Mopub.setVisible(ModulePlugin.m_nMopubSize, (int)ModulePlugin.VISIBLE_COMMAND.VISIBLE_OFF);
        }

        m_bNowShowAD = nShow;

    }
	void OnDestroy()
	{
        // Hides the ad before leaving, which also sets m_bNowShowAD to false for the next screen.
        ShowAD(false);
        ModulePlugin.g_Mopub.refreshAdBanner(ModulePlugin.m_nMopubSize);
        Delete();
	}

    // Update is called once per frame
    void Update()
    {
        if( true == Main.g_MissionCheck.CheckInTutorial() )
        {
            // During the tutorial the list is held at its top every frame, so the slot the
            // tutorial points to stays in view.
            CareerScrollList.ScrollPosition = 0f;
        }

		// The ad is hidden while the map is open, a scene is loading or a popup is up, and shown
		// at all other times.
		if( true == Main.g_bCareerMapOpen || 
			true == LoadTransition.IsLoad ||
			PopupTask.g_IsPopupOpened )
		{
            if (m_bNowShowAD)
                ShowAD(false);
		}
		else
		{
            if (!m_bNowShowAD)
                ShowAD(true);
		}
		
		// Restores only once: the flag is cleared right after, and restoreMapState needs scriptMap
		// from Start.
		if( true == Main.g_bCareerDoRestore)
		{
			restoreMapState();
			Main.g_bCareerDoRestore = false;
		}


        Run();
    }

    /// <summary>
    /// Returns true when the job can be chosen, false when locked; the result only decides the
    /// slot's on-air text, while clicks are checked again in ShopSlotSelect.
    /// </summary>
    bool AttechLock(CareerKindData data, GameObject itemSlotObj, JSONObject career)
    {
        bool isAttached = false;

        if (Main.g_CareerKindDataTable.isLocked(data, career))
        {
            // The lock mark is parented to the slot, so it moves with it in the list; its collider
            // is off so clicks still reach the slot's button.
            GameObject img = (GameObject)Instantiate(CareerLockMark);
            img.transform.parent = itemSlotObj.transform;
            img.collider.enabled = false;

            isAttached = false;

            // Lock에 표시될 텍스트 처리.
            // 사용하지 않는 컴포넌트는 무조건 배제하고, 채우기만.
            SpriteText[] texts = img.GetComponentsInChildren<SpriteText>(true);
            foreach (SpriteText text in texts)
            {
                // Only the rank text is filled; other texts on the lock mark are left as they are.
                if ("Text_RankValue" == text.name)
                {
                    if (0 != data.m_nReqItems[0])
                    {
                        // Starts at Reporter as a ceiling: the loop keeps the smallest nonzero
                        // required audition, and values above Reporter never replace it.
                        int nReqAudition = (int)EnumList.AuditionDataType.Reporter;    // 필요 오디션을 특정함.
                        int nTextIndex = 0;
                        for (int j = 0; j < data.m_nReqItems.Length; j++)
                        {
                            if (0 != data.m_nReqItems[j] &&
                                nReqAudition > data.m_nReqItems[j])
                            {
                                nReqAudition = data.m_nReqItems[j];
                            }
                        }

                        // Each of the three audition kinds maps to its own string entry; any other
                        // value leaves nTextIndex at 0.
                        switch ((EnumList.AuditionDataType)nReqAudition)
                        {
                            case EnumList.AuditionDataType.Newbie:
                                nTextIndex = 178;
                                break;
                            case EnumList.AuditionDataType.Assistent:
                                nTextIndex = 177;
                                break;
                            case EnumList.AuditionDataType.Reporter:
                                nTextIndex = 176;
                                break;
                        }

                        text.Text = Main.g_StringDataTable.GetStringData(nTextIndex);
                    }
                    else
                    {
                        // With no required audition, the rank text's parent is moved 1000 units
                        // along its local z instead of being filled.
                        text.transform.parent.Translate(new Vector3(0f, 0f, 1000f));
                    }
                }
            }

        }
        else
        {
            isAttached = true;
        }

        return isAttached;
    }

    /// <summary>
    /// Builds one list entry per job in the table, in the order the table's keys enumerate; each
    /// entry is a new container object holding a slot prefab copy.
    /// </summary>
    void createCareerJobs()
    {
        CareerKindData tmpKindData = null;                      // 받아오려는 직종 데이터.


        foreach (uint tmpIndex in Main.g_CareerKindDataTable.m_CareerKindData.Keys)
        {
            // 데이터 가져오기.
            Main.g_CareerKindDataTable.LookupData(tmpIndex, ref tmpKindData);

            // 홀드(?) 정보 가져오기.
            JSONObject jCareer = Main.MySaveData.m_CareerSaveData.GetCareer(tmpKindData.m_nIndex);

            // 스크롤 리스트에 슬롯 정보 붙여넣기.
            UIListItemContainer actorContainer;
            // The container is named after the table key, so each name is unique within the list.
            GameObject actorObj = new GameObject("JobSlot" + tmpIndex.ToString());
            actorContainer = actorObj.AddComponent<UIListItemContainer>();
            GameObject itemSlotObj = (GameObject)Instantiate(CareerSlot);

            float fPercent = Main.g_CareerKindDataTable.getCompleteRatio(tmpKindData);

            // 잠금 처리 설정.
            bool canSelect = AttechLock( tmpKindData, itemSlotObj, jCareer );

            // Icons are looked up by job index; a job with no icon of its own falls back to icon
            // 1.
            UnityEngine.Object objPrefab = Resources.Load("Prefabs/Career/Icon_Careeritem/" + tmpKindData.m_nIndex.ToString());
            if (!objPrefab)
            {
                objPrefab = Resources.Load("Prefabs/Career/Icon_Careeritem/1");
            }

            GameObject itemImgObj = (GameObject)Instantiate(objPrefab);
            itemImgObj.transform.parent = itemSlotObj.transform;

            // 능력치 준비.
            GameObject abillityObj = null;

            // Picks the marker for the required ability; only these four types have one.
            switch ((AbilityEnum.AbilityType)tmpKindData.m_nReqAbilityType)
            {
                case AbilityEnum.AbilityType.Strength:
                    abillityObj = (GameObject)Instantiate(ObjReqAbillityMark_Str);
                    break;

                case AbilityEnum.AbilityType.Acting:
                    abillityObj = (GameObject)Instantiate(ObjReqAbillityMark_Act);
                    break;

                case AbilityEnum.AbilityType.Charm:
                    abillityObj = (GameObject)Instantiate(ObjReqAbillityMark_Cha);
                    break;

                case AbilityEnum.AbilityType.Talk:
                    abillityObj = (GameObject)Instantiate(ObjReqAbillityMark_Spe);
                    break;
            }

            abillityObj.transform.parent = itemSlotObj.transform;

            // 텍스트 차례대로 채우기.
            foreach (SpriteText text in itemSlotObj.GetComponentsInChildren<SpriteText>(true))
            {
                // IndexOf == 0 matches names that start with each prefix, so numbered copies of a
                // text are filled too.
                if (text.name.IndexOf("Text_WorkValue") == 0)
                {
                    text.Text = tmpKindData.m_nRequireStyleValue.ToString();
                }
                else if (text.name.IndexOf("Text_LvValue") == 0)
                {
                    text.Text = tmpKindData.m_nReqLevel.ToString();
                }
                else if (text.name.IndexOf("TEXT_CareerName") == 0)
                {
                    text.Text = Main.g_StringDataTable.GetStringData((int)tmpKindData.m_nNameIndex);
                }
                else if (text.name.IndexOf("Text_StrValue") == 0)
                {
                    // Shows the required ability level plus 4; a stored level of 1 displays as
                    // Lv.5.
                    text.Text = "Lv." + (tmpKindData.m_nReqAbilityLevel + 4).ToString();
                }
                else if (text.name.IndexOf("Text_onair") == 0)
                {
                    // The clear count shows only when the job is selectable and has been cleared
                    // at least once, followed by string entry 2.
                    if (canSelect && 0 < jCareer.GetField("CompleteCount").n)   // 완주 한번 이상하고, 도전 가능하면 표시.
                    {
                        text.Text = jCareer.GetField("CompleteCount").n.ToString() + Main.g_StringDataTable.GetStringData(2);
                    }
                    else
                    {
                        text.Text = string.Empty;

                        GameObject Back_Time = itemSlotObj.transform.FindChild("Back_Time").gameObject;
                        // Otherwise the on-air text is blanked and its Back_Time backing is moved
                        // 5 units along local z.
                        Back_Time.transform.Translate(new Vector3(0.0f, 0.0f, 5.0f));
                    }
                }

            }

            // 직종에서 채워줄 수 있는 최대치.
            // 5에서 받아올 수 있는 별의 갯수를 넘지 못함.
            showRewardMark(itemSlotObj, tmpKindData.m_nIndex);

            // 슬라이더 설정.
            UISlider uiSlider = itemSlotObj.GetComponentInChildren<UISlider>();
            // The fill comes from getCompleteRatio for this job, worked out before the slot is
            // built.
            uiSlider.defaultValue = fPercent;

            // 읎는 레벨에 관한 상태바 배제.
            if (0 == tmpKindData.m_nReqItems[0])
            {
                // Jobs with no required audition also move their rank backing 5 units along z,
                // matching the rank text handling in AttechLock.
                GameObject Back_Rank = itemSlotObj.transform.FindChild("Back_Rank").gameObject;
                Back_Rank.transform.Translate(new Vector3(0.0f, 0.0f, 5.0f));
            }

            actorContainer.MakeChild(itemSlotObj);

            // The button carries the job index so ShopSlotSelect can look the job up again without
            // keeping its own slot list.
            UIButton btn = itemSlotObj.GetComponentInChildren<UIButton>();
            btn.data = tmpKindData.m_nIndex;
            btn.SetValueChangedDelegate(ShopSlotSelect);

            CareerScrollList.AddItem(actorObj);
        }
    }



    /// <summary>
    /// Click handler for every job slot; it advances the tutorial before any check, so a locked or
    /// rejected click still counts as a tutorial step.
    /// </summary>
    public void ShopSlotSelect(IUIObject obj)
    {
        Main.g_MissionCheck.GoNextStepTutorialClick();


        UIButton buttonPress = (UIButton)obj;
        // Reads back the index stored in btn.data by createCareerJobs.
        uint nIndex = (uint)buttonPress.data;

        CareerKindData tmpKindData = null;                      // 직종 데이터.
        Main.g_CareerKindDataTable.LookupData(nIndex, ref tmpKindData);

        JSONObject jCareer = Main.MySaveData.m_CareerSaveData.GetCareer(tmpKindData.m_nIndex);

        // 잠금 되어 있는지 체크.
        if (Main.g_CareerKindDataTable.isLocked(tmpKindData, jCareer))
        {
            // 레벨 고려 우선 1번,
            if (0 != tmpKindData.m_nReqItems[0])
            {
                // A locked job with a required audition shows the audition warning; without one,
                // the lock is reported as a level shortfall.
                PopupTask.LoadPopup("POPUP_STR_WARNINGAUDITIONPASS_OK");
            }
            else
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHLevel_OK");
            }

            return;
        }

        // Sums the style points of the items the character is wearing for the job's style type;
        // below the requirement, the next dress room visit is set to work style and the click
        // stops.
        if (false == Main.g_ItemDataTable.GetStylePointFromItemList(Main.g_MyCharacter.m_nCurItemIndex, tmpKindData.m_RequireStyleType) >= tmpKindData.m_nRequireStyleValue)
        {
            ViewDressRoom.g_CurStyleTypeWillGo = EnumList.StyleType.WorkStyle;
            PopupTask.LoadPopup("POPUP_STR_NOTENOUGHSTYLE_GOSTAY");
            return;
        }


        // Only a job that passed both checks is stored, and showCareerComplete later reads this
        // value.
        Main.g_CareerKindData = tmpKindData;                // 이후 카리어 관련한 동작 처리를 위한 대기용 전역 변수.

        // 맵 띄우기.
        ShowMap(true);
        // The map is reset after it is revealed, so each pick starts the map fresh.
        scriptMap.Reset();

    }

    /// <summary>
    /// Showing the map also sets the menu depth to CareerMap; hiding it leaves the menu depth
    /// unchanged.
    /// </summary>
    public void ShowMap(bool isShow)
    {
        if (isShow)
        {
            CareerMap.Reveal();
            StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.CareerMap;
        }
        else
        {
            CareerMap.Hide();
        }

		// Kept in step with the map's visibility because Update decides the ad's visibility from
		// this flag.
		Main.g_bCareerMapOpen = isShow;
    }

    public void saveState()
    {
    }
    public void restoreMapState()
    {
        ShowMap(Main.g_bCareerMapOpen); // 맵 가시성 처리를 해주자... 커리어 맵에서 바로 게임으로 갈때.
        scriptMap.restoreState();

    }


    /// <summary>
    /// Finds the highest star index with a reward record and places full and half star marks under
    /// the slot's Back_Star1, Back_Star2, ... children; with no record at all the slot gets no
    /// marks.
    /// </summary>
    void showRewardMark(GameObject ObjSlot, uint nIndex)
    {
        int nLoop = 0;

        int nMaxLevel = -1;
        // Takes the highest recorded index even if lower ones are missing; records at 0 and 3 give
        // nMaxLevel 3.
        for (nLoop = 0; nLoop < (int)EnumList.CAREER_DATA.CAREER_DATA_STAR_MAX; nLoop++)
        {
            if (Main.MySaveData.m_CareerSaveData.HasRewardRecord(nIndex, (uint)nLoop))
            {
                nMaxLevel = nLoop;
            }
        }

        if (0 > nMaxLevel)
        {
            return;
        }

        GameObject Obj_Back_Star = ObjSlot.transform.Find("Back_Star").gameObject;

        // 별우리가 준비 됨.
        GameObject[] Obj_Star = new GameObject[(int)EnumList.CAREER_DATA.CAREER_DATA_STAR_MAX];
        for (nLoop = 0; nLoop < (int)EnumList.CAREER_DATA.CAREER_DATA_STAR_MAX; nLoop++)
        {
            Obj_Star[nLoop] = Obj_Back_Star.transform.FindChild("Back_Star" + (nLoop + 1).ToString()).gameObject;
        }

        // 별체크.
        GameObject imgGoldStar = (GameObject)Instantiate(ObjStarMark);
        GameObject imgSilverStar = (GameObject)Instantiate(ObjStarMarkHalf);

        imgGoldStar.transform.parent = Obj_Star[0].transform;
        // Each mark takes its star slot's x and y but keeps its own z, so it lines up on screen
        // without changing depth.
        imgGoldStar.transform.position = new Vector3(Obj_Star[0].transform.position.x,
                                                    Obj_Star[0].transform.position.y,
                                                    imgGoldStar.transform.position.z);

        // Any record at all puts a full mark on star 1 and a half mark on star 2.
        imgSilverStar.transform.parent = Obj_Star[1].transform;
        imgSilverStar.transform.position = new Vector3(Obj_Star[1].transform.position.x,
                                                    Obj_Star[1].transform.position.y,
                                                    imgSilverStar.transform.position.z);

        // Each higher level adds a full mark, and level 2 adds a half mark on star 4; for
        // nMaxLevel 2, full marks go on stars 1 to 3 and half marks on stars 2 and 4.
        if (1 <= nMaxLevel)
        {
            GameObject imgSilverStar1 = (GameObject)Instantiate(ObjStarMark);
            imgSilverStar1.transform.parent = Obj_Star[1].transform;
            imgSilverStar1.transform.position = new Vector3(Obj_Star[1].transform.position.x,
                                                    Obj_Star[1].transform.position.y,
                                                    imgSilverStar1.transform.position.z);
        }

        if (2 <= nMaxLevel)
        {
            GameObject imgSilverStar2 = (GameObject)Instantiate(ObjStarMark);
            GameObject imgSliverStar2Half = (GameObject)Instantiate(ObjStarMarkHalf);

            imgSilverStar2.transform.parent = Obj_Star[2].transform;
            imgSilverStar2.transform.position = new Vector3(Obj_Star[2].transform.position.x,
                                                        Obj_Star[2].transform.position.y,
                                                        imgSilverStar2.transform.position.z);

            imgSliverStar2Half.transform.parent = Obj_Star[3].transform;
            imgSliverStar2Half.transform.position = new Vector3(Obj_Star[3].transform.position.x,
                                                    Obj_Star[3].transform.position.y,
                                                    imgSliverStar2Half.transform.position.z);
        }

        if (3 <= nMaxLevel)
        {
            GameObject imgSilverStar3 = (GameObject)Instantiate(ObjStarMark);
            imgSilverStar3.transform.parent = Obj_Star[3].transform;
            imgSilverStar3.transform.position = new Vector3(Obj_Star[3].transform.position.x,
                                                    Obj_Star[3].transform.position.y,
                                                    imgSilverStar3.transform.position.z);
        }

        if (4 <= nMaxLevel)
        {
            GameObject imgSilverStar4 = (GameObject)Instantiate(ObjStarMark);
            imgSilverStar4.transform.parent = Obj_Star[4].transform;
            imgSilverStar4.transform.position = new Vector3(Obj_Star[4].transform.position.x,
                                                    Obj_Star[4].transform.position.y,
                                                    imgSilverStar4.transform.position.z);
        }
    }

    /// <summary>
    /// Pays out the job finished last: the star count is how far the current ability level exceeds
    /// the required one, clamped to 0..4.
    /// </summary>
    void showCareerComplete()
    {
        // 계산.
        int nStar = 0;
        EnumList.RewardType nRewardType = EnumList.RewardType.COIN;
        uint nRewardValue = Main.g_CareerKindData.m_nBaseRewardValues;

        uint nNeedAbilityLevel = Main.g_CareerKindData.m_nReqAbilityLevel;
        uint nNowAbilityLevel = Main.MySaveData.GetAbilityLevel(Main.g_CareerKindData.m_nReqAbilityType);

        // Both levels are uint, so a shortfall wraps: 3 minus 5 gives 4294967294, which casts to
        // -2 and is clamped to 0 below; needing 2 with 5 gives 3 stars.
        nStar = (int)(nNowAbilityLevel - nNeedAbilityLevel);
        if (0 > nStar)
        {
            nStar = 0;
        }
        if (4 <= nStar)
        {
            nStar = 4;
        }

        // The per-star reward is paid only the first time that star count is reached; repeats fall
        // back to the base coin reward set above.
        if (!Main.MySaveData.m_CareerSaveData.HasRewardRecord(Main.g_CareerKindData.m_nIndex, (uint)nStar))
        {
            nRewardType = Main.g_CareerKindData.m_nRewardTypes[nStar];
            nRewardValue = Main.g_CareerKindData.m_nRewardValues[nStar];
        }

        // Recorded after the check above, so the next clear with the same star count gets only the
        // base reward.
        Main.MySaveData.m_CareerSaveData.AddRewardRecord(Main.g_CareerKindData.m_nIndex, (uint)nStar);

        // 금전 보상 지급.
        switch (nRewardType)
        {
            case EnumList.RewardType.COIN:
                Main.MySaveData.IncomeCoin(nRewardValue, true);
                break;

            case EnumList.RewardType.CASH:
                Main.MySaveData.IncomeCash(nRewardValue, true);
                break;
        }

        // Saves before the popup and analytics calls, so the payout and record are already stored
        // once the result is shown.
        Main.MySaveData.SaveNormal();
        Main.MySaveData.SaveCareerJob();        // 직업 정보는 이때 써준다.

        PopupTask.LoadRewardCareerResult(Main.g_StringDataTable.GetStringData((int)Main.g_CareerKindData.m_nNameIndex), nStar, nRewardType, (int)nRewardValue);

        SendFlurryEvent_CarrerComplete((int)Main.g_CareerKindData.m_nNameIndex, nStar);
    }

    /// <summary>
    /// Logs two Flurry events under one name: one keyed by star count and one Total, each sent once
    /// with the job's name and once with its index.
    /// </summary>
    void SendFlurryEvent_CarrerComplete(int nCarrerNameIndex, int nOverLevel)
    {
        string strGame_Play = "Game_CareerComplete";
        string strEvent = null;
        // The name is read from Main.g_CareerKindData, so the value passed in nCarrerNameIndex
        // does not change what is logged.
        string strCarrerName = Main.g_StringDataTable.GetStringData((int)Main.g_CareerKindData.m_nNameIndex);

        strEvent = "StarPoint" + nOverLevel.ToString();
        ModulePlugin.g_flurry.logEvent(strGame_Play, strEvent, strCarrerName);
        ModulePlugin.g_flurry.logEvent(strGame_Play, strEvent + "_ID", Main.g_CareerKindData.m_nIndex.ToString());

        strEvent = "Total";
        ModulePlugin.g_flurry.logEvent(strGame_Play, strEvent, strCarrerName);
        ModulePlugin.g_flurry.logEvent(strGame_Play, strEvent + "_ID", Main.g_CareerKindData.m_nIndex.ToString());
    }
}
