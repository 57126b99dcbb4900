// Enums of the four abilities and the self-development (scheduler) slots.
public static class AbilityEnum
{
	// (int) indexes SaveData.m_nAbilityExp[4] and the scheduler's icon names {"Str", "Act", "Spe", "Cha"};
	// ToString().ToLower() is the ability's key in the audition data
	public enum AbilityType
	{
		Strength = 0,
		Acting = 1,
		Talk = 2,
		Charm = 3,
	}

	// saved as an int (save_j.bin)
	public enum JobSlotStatus
	{
		None = 0,
		Wait,
		Doing,
		Complete,
		ProgressDoing,
		ProgressComplete,
		Unlock,
	}

	public enum JobSlotType
	{
		Normal,
		Instant,
	}

	// what a click on a scheduler slot leads to
	public enum Do
	{
		Null,
		OpenShopWindow,
		ProgressComplete,
		ChangeSlotWait,
		ChangeSlotUnlock,
	}
}
