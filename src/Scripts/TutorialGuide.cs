// The guided tutorial started by mission 1: per step, the object the input hole is put over
// (a GameObject.Find path, "NULL" for none) and the clicks (MissionCheck.GoNextStepTutorialClick) it takes.
// Steps 0-17 career, 18-21 dress room, 22-26 shop, 27-32 scheduler (Main.SetTutorialAgainUI, MissionCheck.InitTutorial).
// Rules the steps follow:
//  - the quick-menu radios do not count a click; the first click in the scene they open does
//    (the career room also guides back to step 2, EnumList.NetCommand.TutorialNext);
//  - on the street, the menu button guides back to step 1 during steps 3-17;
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
		new Step("JobSlot1", 1),
		// 3-9 : map, first studio (three act points, each worked three times)
		new Step("ScriptObject_Scene7/CareerMap/ObjGoals[1]", 1),
		new Step("ActPoint List/BTN_ActPoint1", 1),
		new Step("ActPoint List/BTN_ActPoint1/BTN_JobName1", 3),
		new Step("ActPoint List/BTN_ActPoint2", 1),
		new Step("ActPoint List/BTN_ActPoint2/BTN_JobName2", 3),
		new Step("ActPoint List/BTN_ActPoint3", 1),
		new Step("ActPoint List/BTN_ActPoint3/BTN_JobName3", 3),
		// 10-12 : the studio closes to the map by itself; second studio
		new Step("ScriptObject_Scene7/CareerMap/ObjGoals[2]", 1),
		new Step("ActPoint List/BTN_ActPoint1", 1),
		new Step("ActPoint List/BTN_ActPoint1/BTN_JobName1", 3),
		// 13-17 : third studio, then back to the street
		new Step("ScriptObject_Scene7/CareerMap/ObjGoals[3]", 1),
		new Step("ActPoint List/BTN_ActPoint1", 1),
		new Step("ActPoint List/BTN_ActPoint1/BTN_JobName1", 3),
		new Step("UI_Main Panel/g_ButtonBack", 1),
		new Step("UI_Main Panel/g_ButtonExit", 1),

		// 18-21 : dress room (wear an item), then the shop list
		new Step("UI_Main Panel/g_ButtonMenu", 1),
		new Step("UI_Main Panel/g_ButtonMenu_Dress", 1),
		new Step("UI_DressRoom Panel/ItemSlot0", 1),
		new Step("UI_Main Panel/g_ButtonMenu_Shop", 1),

		// 22-26 : shop (try an item on, buy it), back to the shop list
		new Step("UI_ShopList Panel/Slot1", 1),
		new Step("UI_Main Panel/g_ButtonMenu", 1),
		new Step("UI_Main Panel/g_ButtonMenu_Shop", 1),
		new Step("UI_DressRoom Panel/ItemSlot0", 2),
		new Step("UI_Main Panel/g_ButtonBack", 1),

		// 27-32 : scheduler (self-development): start a job, finish it now, take the reward, start the next
		new Step("ScriptObject_Schedular/ButtonSchedular", 1),
		new Step("ScriptObject_Schedular/ShopScrollList/ItemSlot0", 1),
		new Step("BTN_FinishNow", 1),
		new Step("ScriptObject_Schedular/ObjJobSlots[0]", 1),
		new Step("ScriptObject_Schedular/ObjJobSlots[1]", 1),
		new Step("ScriptObject_Schedular/ShopScrollList/ItemSlot0", 1),
	};
}
