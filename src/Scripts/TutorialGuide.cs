// The guided tutorial started by mission 1: per step, the object the input hole is put over
// (a GameObject.Find path, "NULL" for none) and the clicks (MissionCheck.GoNextStepTutorialClick) it takes.
// Steps 0-17 career, 18-20 dress room, 21-26 shop, 27-32 scheduler (Main.SetTutorialAgainUI, MissionCheck.InitTutorial).
// Rules the steps follow:
//  - a quick-menu radio counts through the menu toggle it closes (StatusBarPanel.ButtonMenu) while the menu is open;
//    the career room then guides to step 2 (EnumList.NetCommand.TutorialNext), so one career-slot click ends step 2;
//  - on the street, the menu button guides back to step 1 during steps 3-17;
//  - steps 3, 9 and 13 (InitTutorial's restart points) are the map's studio icons; a job's first click is a step of its own;
//  - step 22 goes on to 25: 23-24 are the way back to the shop from the street (tutorial 3 again);
//  - opening the scheduler guides to step 28.
public class TutorialGuide
{
	public class Step
	{
		public string strObjName;
		public int nClickCount;

		public Step(string objName, int clickCount)
		{
			strObjName = objName;
			nClickCount = clickCount;
		}
	}

	public static Step[] m_TutorialStep = new Step[]
	{
		// 0-2 : street -> career list
		new Step("UI_Main Panel/g_ButtonMenu", 1),
		new Step("UI_Main Panel/g_ButtonMenu_Career", 1),
		new Step("JobSlot1/CareerSlot(Clone)/BTN_Career", 1),
		// 3-8 : map, first studio (set 1: job 1 at act point 1, job 2 at act point 3, two clicks each)
		new Step("ScriptObject_Scene7/CareerMap/ObjStudios[0]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[0]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[0]/BTN_JobName1", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[0]/BTN_JobName1", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[2]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[2]/BTN_JobName3", 2),
		// 9-12 : the studio closes to the map by itself; second studio (set 2: job 3 at act point 2, three clicks)
		new Step("ScriptObject_Scene7/CareerMap/ObjStudios[1]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[1]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[1]/BTN_JobName2", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[1]/BTN_JobName2", 2),
		// 13-17 : third studio (set 3: job 6 at act point 4, two clicks) completes the career; career list -> street
		new Step("ScriptObject_Scene7/CareerMap/ObjStudios[2]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[3]", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[3]/BTN_JobName4", 1),
		new Step("ScriptObject_Scene7_Studio/ObjJobs[3]/BTN_JobName4", 1),
		new Step("UI_Main Panel/g_ButtonExit", 1),

		// 18-20 : dress room (club style: wear the starter one-piece)
		new Step("UI_Main Panel/g_ButtonMenu", 1),
		new Step("UI_Main Panel/g_ButtonMenu_Dress", 1),
		new Step("ItemSlot0/1001", 1),

		// 21-26 : shop list, first shop: try the one-piece on, buy it; back to the street
		new Step("Slot1/m_ObjShopSlots[0](Clone)", 1),
		new Step("ItemSlot0/9001", 1),
		new Step("UI_Main Panel/g_ButtonMenu", 1),
		new Step("UI_Main Panel/g_ButtonMenu_Shop", 1),
		new Step("ItemSlot0/9001", 1),
		new Step("UI_Main Panel/g_ButtonExit", 1),

		// 27-32 : scheduler (self-development): start a job, finish it now, take the reward, start the next
		new Step("ScriptObject_Schedular/ButtonSchedular", 1),
		new Step("ItemSlot1/PrefabShopSlot(Clone)", 1),
		new Step("ItemSlot1/PrefabShopSlot(Clone)/Status_item_info/BTN_FinishNow", 1),
		new Step("ScriptObject_Schedular/ObjJobSlots[0]", 1),
		new Step("ScriptObject_Schedular/ObjJobSlots[1]", 1),
		new Step("ItemSlot1/PrefabShopSlot(Clone)", 1),
	};
}
