/*
 * Models one ability job slot as a small state machine driven by Main.GlobalTime.
 * AbilityJobSlotData holds the plain fields, and AbilityJobSlot builds on them, either copying
 * them from a data object or taking a slot type. DoJob moves a Wait or ProgressDoing slot to
 * Doing, stamps start and end times from the job table's task minutes, and registers a local push.
 * CheckComplete must be polled to flip Doing to Complete. DoComplete then cancels the push, pays
 * the rewards and returns the slot to Wait, or to Unlock for Instant slots.
 */
using System;

/// <summary>
/// Defaults a new slot to a Normal type in Wait status with no job; job number 0 means "no job
/// running".
/// </summary>
public class AbilityJobSlotData {
	public AbilityEnum.JobSlotType			m_Type;
	public AbilityEnum.JobSlotStatus		m_Status;
	public uint								m_nDoingJobNo;
	public DateTime							m_dateStart		= new DateTime();
	public DateTime							m_dateComplete	= new DateTime();
	
	public AbilityJobSlotData() {
		m_Type			= AbilityEnum.JobSlotType.Normal;
		m_Status		= AbilityEnum.JobSlotStatus.Wait;
		m_nDoingJobNo	= 0;
	}	
}

public class AbilityJobSlot : AbilityJobSlotData {
	
	public AbilityJobSlot() : base() {	
	}
	public AbilityJobSlot(AbilityEnum.JobSlotType type) : base() {
		m_Type = type;
	}

	/// <summary>
	/// The implicit base() runs first, then every field is overwritten from the given data.
	/// </summary>
	public AbilityJobSlot(AbilityJobSlotData data) {
		m_Type				= data.m_Type;
		m_Status			= data.m_Status;
		m_nDoingJobNo		= data.m_nDoingJobNo;
		m_dateStart			= data.m_dateStart;
		m_dateComplete		= data.m_dateComplete;
	}
	
	
	/// <summary>
	/// Wait and Doing both open the shop window; Complete asks for the finish step; any other
	/// status yields Do.Null.
	/// </summary>
	public AbilityEnum.Do DoClick() {
		AbilityEnum.Do	eResult = AbilityEnum.Do.Null;
		
		switch( m_Status ) {
			case AbilityEnum.JobSlotStatus.Wait:
			case AbilityEnum.JobSlotStatus.Doing:
				eResult = AbilityEnum.Do.OpenShopWindow;
				break;
			case AbilityEnum.JobSlotStatus.Complete:
				eResult = AbilityEnum.Do.ProgressComplete;
				break;
		}
		return eResult;
    }		
	
	
	public bool DoJob(uint jobNo) {
		// Only Wait or ProgressDoing may start a job; otherwise it returns false and the slot is
		// left untouched.
		if( AbilityEnum.JobSlotStatus.Wait != m_Status && AbilityEnum.JobSlotStatus.ProgressDoing != m_Status )
			return false;
		
		AbilityJobListData data = new AbilityJobListData();
		Main.g_AbilityJobListTable.LookupData(jobNo, ref data);
		
		m_Status			= AbilityEnum.JobSlotStatus.Doing;
		m_nDoingJobNo		= jobNo;
		m_dateStart			= Main.GlobalTime;
		// For example, a 30-minute task started at 10:00 completes at 10:30.
		m_dateComplete		= Main.GlobalTime.AddMinutes(data.m_nTaskTimeMin);

		SetPush_Slot(data);	
		
		return true;
	}
	
	
	private void SetPush_Slot(AbilityJobListData data) {	

		// The push fires one minute after completion: a 30-minute task gives 31 minutes, so 1860
		// seconds are passed as the delay.
		DateTime	completeDateTime = Main.GlobalTime.AddMinutes( data.m_nTaskTimeMin + 1 );

		TimeSpan    remain = completeDateTime - Main.GlobalTime;
		// The push is keyed by this tag plus the job type number, which is the same key
		// UnSetPush_Slot cancels.
		PopupTask.RegistLocalPush("PUSH_COMSELFDEV", Main.g_StringDataTable.GetStringData(data.m_nStringIndex), ((int)data.m_nType).ToString(), (long)remain.TotalSeconds);
	}

	private void UnSetPush_Slot(AbilityJobListData data) {
		PopupTask.UnRegistLocalPush("PUSH_COMSELFDEV", string.Empty, ((int)data.m_nType).ToString());
	}	

	
	
	/// <summary>
	/// Acts only on a Complete slot. A Complete slot with job number 0 simply returns to Wait with
	/// no reward; otherwise rewards are paid and the job is cleared.
	/// </summary>
	public AbilityEnum.Do DoComplete() {
		AbilityEnum.Do	eResult = AbilityEnum.Do.Null;
		if( AbilityEnum.JobSlotStatus.Complete == m_Status) {
			if( 0 == m_nDoingJobNo ) {
				m_Status	= AbilityEnum.JobSlotStatus.Wait;
				eResult		= AbilityEnum.Do.ChangeSlotWait;
			} else {
				
				// 난이도
				uint myLevel = Main.MySaveData.GetMyLevel();

				// 보상 지급
				AbilityJobListData	data = new AbilityJobListData();
				Main.g_AbilityJobListTable.LookupData(m_nDoingJobNo, ref data);
				UnSetPush_Slot(data);
				
				Main.MySaveData.IncomeCoin(data.m_nRewardCoin, true);
				Main.MySaveData.IncreaseExp(data.m_nExp);

				// Indexes 0 to 3 of the ability exp array map directly onto AbilityType values;
				// only positive entries are granted.
				for( int i = 0; i < 4; i++ ) {
					if (0 < data.m_nAbilityExp[i]) {
						Main.MySaveData.IncreaseAbilityExp((AbilityEnum.AbilityType) i, data.m_nAbilityExp[i]);
					}
				}
				
				m_nDoingJobNo		= 0;
				
				// Instant slots go to Unlock after one job instead of back to Wait.
				if( AbilityEnum.JobSlotType.Instant == m_Type) {
					m_Status	= AbilityEnum.JobSlotStatus.Unlock;
					eResult		= AbilityEnum.Do.ChangeSlotUnlock;
				} else {
					m_Status	= AbilityEnum.JobSlotStatus.Wait;
					eResult		= AbilityEnum.Do.ChangeSlotWait;
				}
			}			
		}
		return eResult;
	}
	

	/// <summary>
	/// Returns true only on the call that moves Doing to Complete; later calls return false because
	/// the status is no longer Doing.
	/// </summary>
	public bool CheckComplete() {
		if ( AbilityEnum.JobSlotStatus.Doing != m_Status )
			return false;
		
		if( Main.GlobalTime >= m_dateComplete ) {
			m_Status = AbilityEnum.JobSlotStatus.Complete;
			return true;
		}
		return false;
	}
	
	public TimeSpan GetRemainCompleteTime() { 
		// Negative once global time has passed the completion time.
		TimeSpan		remain = m_dateComplete - Main.GlobalTime; 
		return remain;
	}	
	public TimeSpan GetProgressTime() { 
		TimeSpan		progress = Main.GlobalTime - m_dateStart; 
		return progress;
	}

}  
