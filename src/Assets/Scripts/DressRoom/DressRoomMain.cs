/*
 * Builds the 3D floor backdrops for the dress room, shop list and shop menus, and opens the UI
 * panel for the menu that was current on entry. Start calls the inherited Init, loads the three
 * floors from the object asset bundle, turns off both panels, then enables one view component and
 * turns its panel back on. Update and OnDestroy hand off to the inherited Run and Delete.
 * ChangeBackground relies on Start having filled every backdrop slot, so it must not run before
 * Start.
 */
using UnityEngine;

public class DressRoomMain : CharacterView
{
    public static float g_HidePanelY = -1000f;
    private enum BackGroundMap
    {
        DressRoom       // 미리보기 행동, 아이템.
        , ShopList          // 코디들, 센트럴파크, 캐리어, 아리랑 클럽.
        , Shop          // 각종 샵.
        , Max
    }

    /// <summary>
    /// One slot per BackGroundMap entry; Max sizes the array, so adding an entry before Max adds a
    /// slot that Start must also fill.
    /// </summary>
    private GameObject[] ObjBackgrounds = new GameObject[(int)BackGroundMap.Max];

    GameObject StartPanel;

    void Awake()
    {
    }

    void Start()
    {
        Init();

        // Every floor comes from the bundle held by the Object loader, so that loader must have
        // finished before this scene starts.
        AssetBundle _assetBundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;
        ObjBackgrounds[(int)BackGroundMap.DressRoom] = (GameObject)Instantiate(_assetBundle.Load("obj_Room_FloorDress", typeof(GameObject)));
        // All three floors share this position; only which one is active tells them apart.
        ObjBackgrounds[(int)BackGroundMap.DressRoom].transform.position = new Vector3(-3.269f, -0.01f, -3.752f);

        ObjBackgrounds[(int)BackGroundMap.ShopList] = (GameObject)Instantiate(_assetBundle.Load("obj_Room_FloorShopList", typeof(GameObject)));
        ObjBackgrounds[(int)BackGroundMap.ShopList].transform.position = new Vector3(-3.269f, -0.01f, -3.752f);

        ObjBackgrounds[(int)BackGroundMap.Shop] = (GameObject)Instantiate(_assetBundle.Load("obj_Room_FloorShop", typeof(GameObject)));
        ObjBackgrounds[(int)BackGroundMap.Shop].transform.position = new Vector3(-3.269f, -0.01f, -3.752f);

        StatusBarPanel.ChangeScene4Panel(GameObject.Find("UI_DressRoom Panel"), false);     // 패널만 모두 끈뒤 나중에 비할할꺼.
        StatusBarPanel.ChangeScene4Panel(GameObject.Find("UI_ShopList Panel"), false);      // 패널만 모두 끈뒤 나중에 비할할꺼.

        // The panel opened depends on the menu depth recorded before the scene loaded;
        // Audition_Joining reuses the dress room panel.
        switch (StatusBarPanel.g_CurMenuScene)
        {
            case EnumList.MenuDepth.Career:
                StartPanel = GameObject.Find("UI_Career Panel");
                StartPanel.GetComponent<ViewCarrer>().enabled = true;
                break;

            case EnumList.MenuDepth.Dress:
            case EnumList.MenuDepth.Audition_Joining:
                StartPanel = GameObject.Find("UI_DressRoom Panel");
                StartPanel.GetComponent<ViewDressRoom>().enabled = true;
                break;

            case EnumList.MenuDepth.Shop:
				StartPanel = GameObject.Find("UI_ShopList Panel");
                StartPanel.GetComponent<ViewShopList>().enabled = true;
                break;

            default:
                break;
        }

        StatusBarPanel.ChangeScene4Panel(StartPanel, true);     // 예전 패널 씬 체인지 오브젝트 호출 생명주기 함수.
    }
	// Update is called once per frame
	void Update () 
	{
		Run();
	}
	
	void OnDestroy()
	{
		Delete();
	}

    /// <summary>
    /// Hides all three floors first, so at most one is visible afterwards; a depth not listed
    /// below, such as Career, leaves every floor hidden.
    /// </summary>
    public void ChangeBackground(EnumList.MenuDepth menuDepth)
    {
        for (int nLoop = 0; nLoop < (int)BackGroundMap.Max; nLoop++)
        {
            ObjBackgrounds[nLoop].SetActiveRecursively(false);
        }

        switch (menuDepth)
        {
            case EnumList.MenuDepth.Shop:
                ObjBackgrounds[(int)BackGroundMap.ShopList].SetActiveRecursively(true);
                break;
            case EnumList.MenuDepth.ShopSub:
                ObjBackgrounds[(int)BackGroundMap.Shop].SetActiveRecursively(true);
                break;

            case EnumList.MenuDepth.Dress:
			case EnumList.MenuDepth.Audition_Joining: 
                ObjBackgrounds[(int)BackGroundMap.DressRoom].SetActiveRecursively(true);
                break;
        }
    }
}
