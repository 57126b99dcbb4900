/*
 * Runs the studio room for one career set. On start it spawns the floor prefab for the current set
 * number, shows that set's object, and turns on each job point whose saved completion count is
 * still below its job's requirement. Tapping a point (OnActpoint_N) rebuilds all points and opens
 * that point's gauge. Tapping the gauge button (OnActJobDo_N) goes through doJobGauge, which calls
 * effectJobDone to spend energy, grant rewards, raise completion counters and save. effectJobDone
 * then either keeps the scene open, fades the camera into the next round, or closes to the map or
 * career menu after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CareerRoomStudio : CharacterView
{
	/// <summary>
	/// One object per career set, indexed by set number minus one; Start leaves only the current
	/// one active.
	/// </summary>
	public GameObject[] ObjSets;
	/// <summary>
	/// Job point objects, indexed by action point number minus one; OnActpoint_N and OnActJobDo_N
	/// use slots 0 to 4 and a child named BTN_JobNameN under each.
	/// </summary>
	public GameObject[] ObjJobs;
	public GameObject ObjEffectJobRewardCoin;
	public GameObject ObjEffectJobRewardCash;
	public GameObject ObjEffectJobComplete;
	/// <summary>
	/// Character animation per set, indexed by set number minus one, like ObjSets.
	/// </summary>
	public string[] strAnimationNames;
	private float m_fCloseSceneCheckTime;
	
	/// <summary>
	/// Job rows for the current set and round, filled by the job table in resetAllJobPoint.
	/// </summary>
	ArrayList jobDatas = new ArrayList();
	/// <summary>
	/// Save entries of the active points, keyed by slot (action point minus one); only points made
	/// active by the last reset have a key.
	/// </summary>
	Dictionary<uint, JSONObject> jobActiveStates = new Dictionary<uint, JSONObject>();
	/// <summary>
	/// Job rows keyed by the same slots as jobActiveStates and filled in the same step.
	/// </summary>
	Dictionary<uint, JobData> jobPointDatas = new Dictionary<uint, JobData>();

	void Start ()
	{
		Init(null);
		
		m_fCloseSceneCheckTime = -1f;
		
		StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.CareerSub;
		
		Main.g_MyCharacter.SetVisibleWearItem(EnumList.ItemGroup.Bag, false);
	
		AssetBundle bundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;
		
		// g_nCareerSetNo is 1-based, so set 4 reaches case 3 and spawns the CF floor; a value
		// outside 1..7 spawns no floor.
		switch( Main.g_nCareerSetNo - 1 )
		{
			case 0:// 광고
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorPoster", typeof(GameObject)));
				break;
			case 1:// 모델 인터뷰
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorInterview", typeof(GameObject)));
				break;
			case 2:// 연극
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorTheater",   typeof(GameObject)));
				break;
			case 3:// cf   
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorCF",        typeof(GameObject)));
				break;
			case 4:// 토크쇼  
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorTalkShow",  typeof(GameObject)));
				break;
			case 5:// 드라마 
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorDrama",     typeof(GameObject)));
				break;
			case 6:// 영화   
	            Instantiate((GameObject)bundle.Load("obj_Studio_FloorMovie",     typeof(GameObject)));
				break;
		}
		
		// All sets are hidden first so that only the current set stays visible.
		foreach( GameObject objSet in ObjSets )
			objSet.SetActiveRecursively( false );
			
		ObjSets[Main.g_nCareerSetNo - 1].SetActiveRecursively( true );
		
		resetAllJobPoint();
		
		// Runs after the job points are built, using the same zero-based set index as ObjSets.
		Main.g_MyCharacter.m_ObjCharacter.animation.Play( strAnimationNames[Main.g_nCareerSetNo - 1] );
	}

	void Update ()
	{
	}

	void OnDestroy()
	{
		Delete();
	}

	/// <summary>
	/// Rebuilds the job points from save data. The round is the studio's CompleteCount plus one, so
	/// a studio with 2 finished rounds loads round 3 and reads m_nActPoints[2] as each job's point
	/// number.
	/// </summary>
	void resetAllJobPoint()
	{
		foreach( GameObject obj in ObjJobs )
		{
			obj.SetActiveRecursively(false);
			obj.active = false;
		}
		
		// Clearing first stops the Add calls below from meeting a key left by an earlier reset.
		jobActiveStates.Clear();
		jobPointDatas.Clear();
		
		jobDatas.Clear();
		
		JSONObject studio = Main.MySaveData.m_CareerSaveData.GetStudio(Main.g_CareerKindData.m_nIndex, Main.g_nCareerSetNo);
		int roundIndex = (int)studio.GetField("CompleteCount").n + 1;
		
		Main.g_JobDataTable.GetJobDatas(Main.g_CareerKindData.m_nIndex, Main.g_nCareerSetNo, roundIndex, ref jobDatas );
		
		JSONObject dataAct;
		foreach( JobData data in jobDatas )
		{
			dataAct = Main.MySaveData.m_CareerSaveData.GetAction(Main.g_CareerKindData.m_nIndex, Main.g_nCareerSetNo, data.m_nIndex);
			
			// A job stays open while its count is below m_nUReqEnergy; with 3 required, 2 done
			// shows the point and 3 done leaves it hidden.
			if( (int)dataAct.GetField("CompleteCount").n < data.m_nUReqEnergy )
			{
				// Point numbers are 1-based. Slot nActPoint-1 indexes ObjJobs and both
				// dictionaries, so two open jobs on the same point in one round make Add throw.
				uint nActPoint = (uint)data.m_nActPoints[roundIndex - 1];
				
				ObjJobs[nActPoint-1].active = true;
				
				// Renderer and collider are switched back on because opening a gauge turns them
				// off.
				ObjJobs[nActPoint-1].renderer.enabled = true;
				ObjJobs[nActPoint-1].collider.enabled = true;
				
				jobActiveStates.Add( nActPoint-1, dataAct );
				jobPointDatas.Add( nActPoint-1, data );
			}
		}
	}
	
	/// <summary>
	/// Matches SpriteText children by name prefix, including inactive ones. The energy text shows
	/// required minus completed, zero-padded to two digits; for example 5 - 2 shows 03.
	/// </summary>
	void updateJobGaugeText(GameObject objJob, JobData data, JSONObject dataAct)
	{
		SpriteText[] notice = objJob.GetComponentsInChildren<SpriteText>(true);
		
		foreach( SpriteText text in notice )
		{
			if( text.name.IndexOf("TEXT_JobName") == 0 )
			{
				text.Text = Main.g_StringDataTable.GetStringData((int)data.m_nNameIndex);
			}
			else if( text.name.IndexOf("Text_EnergyValue") == 0 )
			{
				text.Text = string.Format("{0:00}", data.m_nUReqEnergy - (int)dataAct.GetField("CompleteCount").n);
			}
		}
	}
	
	/// <summary>
	/// Sets the slider to the fraction already done; with 3 required and 1 done, the value is 1/3 *
	/// 1 ≈ 0.333.
	/// </summary>
	void openJobGauge(GameObject objJob, JobData data, JSONObject dataAct)
	{
		objJob.SetActiveRecursively(true);
		
		updateJobGaugeText(objJob, data, dataAct);
		
		UISlider slider = objJob.GetComponentInChildren<UISlider>();
		
		// 활동 포인트는 고정이다.
		slider.Value = slider.defaultValue = 1f / data.m_nUReqEnergy * (int)dataAct.GetField("CompleteCount").n;
		
		// Advances the tutorial on opening a gauge, as doJobGauge also does on each tap.
		Main.g_MissionCheck.GoNextStepTutorialClick();
	}
	
	/// <summary>
	/// Applies one tap of work and escalates nNextStep: -1 means the job is still open; 0 means
	/// this job just finished; 1 means every job in the round is finished and the studio round
	/// count went up; 2 means the studio reached its required rounds; 3 means every enabled studio
	/// of the career is complete. bStaySceen is false only for steps 2 and 3.
	/// </summary>
	void effectJobDone( GameObject objJob, JobData data, JSONObject dataAct, ref bool bStaySceen, ref uint nEarn, ref EnumList.RewardType nRewardType )
	{
		bStaySceen = true;
		int nNextStep = -1;        
		nEarn = 0;
		
		// This incremented count is what the checks below compare with m_nUReqEnergy.
		dataAct.GetField("CompleteCount").n++;
		
		// Per-set mission counter, indexed by set number minus one.
		Main.MySaveData.m_MissionData.m_nStudioJobDoneCounts[Main.g_nCareerSetNo-1]++;
		
		// energy
		Main.MySaveData.DecreaseEnergy( 1 );
		
		
		/// 보상
		nRewardType = data.m_nRewardTypeOnPoint;
		
		// Only COIN and CASH pay out. nEarn is the value returned by the income call and stays 0
		// for any other type.
		switch( nRewardType )
		{
			case EnumList.RewardType.COIN:
	            nEarn = Main.MySaveData.IncomeCoin( data.m_nRewardPoint, false );
				break;
				
			case EnumList.RewardType.CASH:
	            nEarn = Main.MySaveData.IncomeCash( data.m_nRewardPoint, false );
				break;
		}
		
		Main.MySaveData.IncreaseExp( data.m_nExp );
		
		
		// Equality means the completion bonus is paid only on the tap that reaches the
		// requirement; with 3 required, taps 1 and 2 pay the per-tap reward, and tap 3 pays it
		// plus the bonus.
		if( dataAct.GetField("CompleteCount").n == data.m_nUReqEnergy )
		{
			// experience
			Main.MySaveData.IncreaseExp( data.m_nExpComplete );
			
			/// 완료 보상
			switch( data.m_nRewardTypeOnComplete )
			{
				case EnumList.RewardType.COIN:
					Main.MySaveData.IncomeCoin( data.m_nRewardPointOnComplete, false );
					break;
					
				case EnumList.RewardType.CASH:
					Main.MySaveData.IncomeCash( data.m_nRewardPointOnComplete, false );
					break;
			}
			
			AudioManager.Play(EffectIndex.Index.CAREER_JOB_SET_COMPLETE);
			
			nNextStep = 0;
		}
		
		if( 0 == nNextStep )
		{
			// 액션 포인트 셋의 활동이 모두 완료되는지를 check 한다.
			JSONObject actDataForCheck;
			bool bAllJobCompleted = true;
			// Any job in the round whose saved count is still below its requirement keeps the step
			// at 0.
			foreach( JobData jobData in jobDatas )
			{
				actDataForCheck = Main.MySaveData.m_CareerSaveData.GetAction(Main.g_CareerKindData.m_nIndex, Main.g_nCareerSetNo, jobData.m_nIndex);
				
				if( (int)actDataForCheck.GetField("CompleteCount").n < jobData.m_nUReqEnergy )
				{
					bAllJobCompleted = false;
					break;
				}
			}
			
			if( bAllJobCompleted )
				nNextStep = 1;
		}
		
		if( 1 == nNextStep )
		{
			JSONObject studioCurData = Main.MySaveData.m_CareerSaveData.GetStudio(Main.g_CareerKindData.m_nIndex, Main.g_nCareerSetNo);
			
			studioCurData.GetField("CompleteCount").n++;
			
			// 스튜디오 세트의 활동이 모두 완료되는지를 check 한다.
			nNextStep = 2;
			// Below the studio's required round count, the round's actions are cleared and the
			// step returns to 1, so the next reset loads the next round. With 3 required, a count
			// of 2 clears and stays, and a count of 3 moves on to step 2.
			if( (int)studioCurData.GetField("CompleteCount").n < Main.g_CareerKindDataTable.GetStudioReqCompleteNum(Main.g_CareerKindData, Main.g_nCareerSetNo) )
			{
				studioCurData.GetField("Actions").list.Clear();
				
				nNextStep = 1;
			}
		}
		
		// Fetched here because both the career count increment and MakeAuditionPassOver use it.
		JSONObject CareerCurData = Main.MySaveData.m_CareerSaveData.GetCareer(Main.g_CareerKindData.m_nIndex);
		if( 2 == nNextStep )
		{
			// 커리어 단계 마지막 합격을 체크한다.
			ushort nNum = 1;
			nNextStep = 3;
			// nNum advances for every flag, enabled or not, so it always equals the 1-based set
			// number; any enabled set with a ratio below 1 keeps the step at 2.
			foreach( bool bSetEnable in Main.g_CareerKindData.m_bSetEnables )
			{
				if(bSetEnable)
				{
					// 세트 완료조건을 비교.
					float nCompleteRatio = Main.g_CareerKindDataTable.getStudioCompleteRatio(Main.g_CareerKindData, nNum);
					if( 1f > nCompleteRatio )
					{
						nNextStep = 2;
						break;
					}
				}
				
				++nNum;
			}
			
			if(nNextStep == 3)
			{
				// When the whole career is complete, each enabled studio is set back to zero
				// rounds with no actions.
				CareerCurData.GetField("CompleteCount").n++;
				
				// 모든세셋을 재초기화한다.
				nNum = 1;
				foreach( bool bSetEnable in Main.g_CareerKindData.m_bSetEnables )
				{
					if(bSetEnable)
					{
						JSONObject dataStudio = Main.MySaveData.m_CareerSaveData.GetStudio(Main.g_CareerKindData.m_nIndex, nNum);
						dataStudio.GetField("CompleteCount").n = 0;
						if(dataStudio.GetField("Actions") != null)
							dataStudio.GetField("Actions").list.Clear();
					}
					++nNum;
				}
			}
		}
		
		// 세이브.
		if( 0 <= nNextStep )
		{
		    // 노멀로 세이브 첫 번째.
			Main.MySaveData.SaveNormal();
			
			// 합격일을 지정.
			if(nNextStep == 3)
			{
				// Every step from 0 upward saves twice, normal then career job, and records the
				// pass only on step 3 between the two saves; a still-open job (-1) saves nothing
				// here.
				Main.MySaveData.m_CareerSaveData.MakeAuditionPassOver(CareerCurData);
			}
			
			// 커리어로 저장 두번째.
			Main.MySaveData.SaveCareerJob();
		}
		
		// Step 1 only fades the camera and stays. Step 2 closes to the career map with restore
		// set, and step 3 closes to the career menu flagged as complete.
		if (nNextStep == 1)
		{
			Main.CameraCircleFadeIn( true );
		}
		else if (1 < nNextStep)
		{
			EnumList.MenuDepth nMenuDepth = EnumList.MenuDepth.Career;
			if( nNextStep == 3 )
			{
				Main.g_bCareerDoComplete = true;
				Main.g_bCareerDoRestore = false;
				
				nMenuDepth = EnumList.MenuDepth.Career;
			}
			else if( nNextStep == 2 )
			{
				Main.g_bCareerDoRestore = true;
				nMenuDepth = EnumList.MenuDepth.CareerMap;
			}
			
			// Tells doJobGauge to hide the point instead of rebuilding the points.
			bStaySceen = false;
			StartCoroutine( autoCloseScene(nMenuDepth) );
		}
	}
	
	/// <summary>
	/// Handles a tap on an open gauge and returns early on a null object.
	/// </summary>
	void doJobGauge(GameObject objJob, JobData data, JSONObject dataAct)
	{
		if( null == objJob )
			return;
			
		// 업해야할 슬라이더
		UISlider slider = objJob.GetComponentInChildren<UISlider>();
		
		bool bNextSceneIsCareer = true;
		
		uint nEarn = 0;
		EnumList.RewardType nRewardType = EnumList.RewardType.COIN;
		
		Main.g_MissionCheck.GoNextStepTutorialClick();
		// The energy check comes before any change, so a refused tap moves no counter.
		if( Main.MySaveData.Energy <= 0 )
		{
        	PopupTask.LoadPopup("POPUP_STR_NOTENOUGHENERGY_GOSTAY");
			return;
		}
		
		effectJobDone( objJob, data, dataAct, ref bNextSceneIsCareer, ref nEarn, ref nRewardType );
		
		// 활동 포인트는 고정이다.
		slider.Value = slider.Value + 1f / data.m_nUReqEnergy;
		
	
		updateJobGaugeText( objJob, data, dataAct );
		
		StartCoroutine(MakeGetEffect( objJob, (int)nEarn, nRewardType ));
		
		// A full slider means this tap finished the job. The completion effect is placed at the
		// point, then the point is hidden if the scene is closing, or all points are rebuilt so
		// the finished job drops out.
		if( 1.0 <= slider.Value )
		{
			GameObject ObjEffectRewardComplete = (GameObject)Instantiate(ObjEffectJobComplete);
                                        
		    // Parented to the job's grandparent at the job's x and y, keeping the prefab's own z,
		    // the same as in MakeGetEffect.
		    ObjEffectRewardComplete.transform.parent = objJob.transform.parent.transform.parent;
		    ObjEffectRewardComplete.transform.position = new Vector3( objJob.transform.position.x, objJob.transform.position.y, ObjEffectRewardComplete.transform.position.z );
			
			if( !bNextSceneIsCareer )
			{
				objJob.SetActiveRecursively( false );
				return;
			}
			
			// 리셋!!!! 
			resetAllJobPoint();
		}
		
		// Checked again after spending, so the popup appears as soon as the last energy is used.
		if( Main.MySaveData.Energy <= 0 )
		{
        	PopupTask.LoadPopup("POPUP_STR_NOTENOUGHENERGY_GOSTAY");
			return;
		}
	}
	
	/// <summary>
	/// Holds LoadTransition.IsLoad true for one second, then switches to the given menu through the
	/// status bar.
	/// </summary>
	IEnumerator autoCloseScene(EnumList.MenuDepth menu)
	{
	    LoadTransition.IsLoad = true;
		yield return new WaitForSeconds(1f);
		LoadTransition.IsLoad = false;
		
		StatusBarPanel.GoQuickMenu( menu );
	}
	
	/// <summary>
	/// Waits one frame, then spawns the coin effect for COIN or the cash effect for any other type
	/// at the job's position. It writes nValue into each text whose name contains RewardValue and
	/// reveals the panel; the transition delegate destroys the effect when it ends.
	/// </summary>
	protected IEnumerator MakeGetEffect(GameObject ObjPos, int nValue, EnumList.RewardType nRewardType)
	{	
		yield return (null);
        
        GameObject ObjEffectRewardTarget = null;
        
        if( nRewardType == EnumList.RewardType.COIN )
		{
        	ObjEffectRewardTarget = ObjEffectJobRewardCoin;
		}
		else
		{
        	ObjEffectRewardTarget = ObjEffectJobRewardCash;
		}
		
		GameObject ObjEffectReward = (GameObject)Instantiate(ObjEffectRewardTarget);
                                        
	    ObjEffectReward.transform.parent = ObjPos.transform.parent.transform.parent;
        ObjEffectReward.transform.position = new Vector3( ObjPos.transform.position.x, ObjPos.transform.position.y, ObjEffectReward.transform.position.z );
		
		SpriteText[] sprTexts = ObjEffectReward.GetComponentsInChildren<SpriteText>(true);
		
		foreach( SpriteText sprText in sprTexts )
		{
			if( sprText.name.IndexOf("RewardValue") >= 0 )
			{
				sprText.Text = nValue.ToString();
			}
		}
        
		UIInteractivePanel panel = (UIInteractivePanel)ObjEffectReward.GetComponent("UIInteractivePanel");
		panel.AddTempTransitionDelegate(OnGetMarkTransCompleteDelegate);
		panel.Reveal();
		
	    yield return (null);
    }
	
	
    /// <summary>
    /// Each OnActpoint_N rebuilds the points, opens the gauge of slot N-1, and then turns off that
    /// point's renderer and collider so taps go to the gauge; slot N-1 must be active after the
    /// reset for the lookups to find a key.
    /// </summary>
    private void OnActpoint_1()
    {
    	resetAllJobPoint();
    	
    	// 업해야할 슬라이더
    	GameObject objJob = ObjJobs[0].transform.FindChild("BTN_JobName1").gameObject; 
    	
    	openJobGauge( objJob, jobPointDatas[0], jobActiveStates[0] );
    	
    	ObjJobs[0].renderer.enabled = false;
    	ObjJobs[0].collider.enabled = false;
    }
    
    private void OnActpoint_2()
    {
    	resetAllJobPoint();
    	
    	// 업해야할 슬라이더
    	GameObject objJob = ObjJobs[1].transform.FindChild("BTN_JobName2").gameObject; 
    	
    	openJobGauge( objJob, jobPointDatas[1], jobActiveStates[1] );
    	
    	ObjJobs[1].renderer.enabled = false;
    	ObjJobs[1].collider.enabled = false;
    }
    
    private void OnActpoint_3()
    {
    	resetAllJobPoint();
    	
    	// 업해야할 슬라이더
    	GameObject objJob = ObjJobs[2].transform.FindChild("BTN_JobName3").gameObject;
    	
    	openJobGauge( objJob, jobPointDatas[2], jobActiveStates[2] );
    	
    	ObjJobs[2].renderer.enabled = false;
    	ObjJobs[2].collider.enabled = false;
    }
    
    private void OnActpoint_4()
    {
    	resetAllJobPoint();
    	
    	// 업해야할 슬라이더
    	GameObject objJob = ObjJobs[3].transform.FindChild("BTN_JobName4").gameObject;
    	
    	openJobGauge( objJob, jobPointDatas[3], jobActiveStates[3] );
    	
    	ObjJobs[3].renderer.enabled = false;
    	ObjJobs[3].collider.enabled = false;
    }
    
    private void OnActpoint_5()
    {
    	resetAllJobPoint();
    	
    	// 업해야할 슬라이더
    	GameObject objJob = ObjJobs[4].transform.FindChild("BTN_JobName5").gameObject;
    	
    	openJobGauge( objJob, jobPointDatas[4], jobActiveStates[4] );
    	
    	ObjJobs[4].renderer.enabled = false;
    	ObjJobs[4].collider.enabled = false;
    }
    
    /// <summary>
    /// Each OnActJobDo_N passes slot N-1's gauge button to doJobGauge without a reset, so it uses
    /// the dictionaries from the last reset.
    /// </summary>
    private void OnActJobDo_1()
    {
		// 업해야할 슬라이더
		GameObject objJob = ObjJobs[0].transform.FindChild("BTN_JobName1").gameObject;
		
		doJobGauge( objJob, jobPointDatas[0], jobActiveStates[0] );
    }
    
    private void OnActJobDo_2()
    {
		// 업해야할 슬라이더
		GameObject objJob = ObjJobs[1].transform.FindChild("BTN_JobName2").gameObject;
		
		doJobGauge( objJob, jobPointDatas[1], jobActiveStates[1] );
    }
    
    private void OnActJobDo_3()
    {
		// 업해야할 슬라이더
		GameObject objJob = ObjJobs[2].transform.FindChild("BTN_JobName3").gameObject;
		
		doJobGauge( objJob, jobPointDatas[2], jobActiveStates[2] );
    }
    
    private void OnActJobDo_4()
    {
		// 업해야할 슬라이더
		GameObject objJob = ObjJobs[3].transform.FindChild("BTN_JobName4").gameObject;
		
		doJobGauge( objJob, jobPointDatas[3], jobActiveStates[3] );
    }
    
    private void OnActJobDo_5()
    {
		// 업해야할 슬라이더
		GameObject objJob = ObjJobs[4].transform.FindChild("BTN_JobName5").gameObject;
		
		doJobGauge( objJob, jobPointDatas[4], jobActiveStates[4] );
    }
    
    /// <summary>
    /// Removes a reward effect once its reveal transition ends.
    /// </summary>
    private void OnGetMarkTransCompleteDelegate(UIPanelBase panel, EZTransition transition)
	{
		DestroyObject(panel.gameObject);
	}
}
