// Sound effects played by AudioManager; each is the clip Resources/Sound/<name>.
// -1 (no name) is "no sound", as in the popup table.
public static class EffectIndex
{
	public enum Index
	{
		BTN_Common = 0,
		BTN_Confirm,
		Buttons,
		POP_BTN,
		ListItemSelect,
		Buy,
		BuyItem,
		BuyCoinItem,
		Charge,
		S_POPUP,
		S_REWARD_POPUP,
		Kiss,
		Talk,
		CAREER_MAP,
		CAREER_JOB_SET_COMPLETE,
		Schedular_Open,
		Schedular_Complete_Alram,
		Sound_Effect,
	}
}
