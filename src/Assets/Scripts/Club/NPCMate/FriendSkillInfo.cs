/*
 * Fills a friend NPC's info panel from a ClubNPCData record with a buff row, an ideal-type icon
 * showing its level, and a bonus buff row. SetData picks the display for each reward type. Coin
 * rewards get a spawned icon prefab placed under a position anchor, and other rewards are written
 * into the shared value texts. Headers come from Main.g_StringDataTable. When the NPC is the
 * player's own friend, entries turn red if the save data reports the matching buff as not enabled:
 * the basic buff flag covers the first row and both headers, and the ideal buff flag covers the
 * icon level and the bonus row. Start separately fills label texts by matching child object names.
 */
using UnityEngine;

public class FriendSkillInfo : MonoBehaviour
{
    /// <summary>
    /// The values are string table indices, cast to int and passed to GetStringData in Start.
    /// </summary>
    public enum BUTTON_NAME_ID
    {
        KISS      = 145, 
        CHAT      = 146, 
        GIFT      = 147, 
        DATE      = 148,
        BEAKEUP   = 149,
    }

    public SpriteText TextHeaderBuff = null, TextHeaderIdealType = null; 

    public SpriteText TextHeaderIdealBuff = null;

    public SpriteText TextBuffValue = null;

    public SpriteText TextIdealBuffValue = null;

    /// <summary>
    /// These are anchors for the spawned icon prefabs; each icon is parented here and placed at
    /// local (0, 0, -1).
    /// </summary>
    public GameObject ObjPositionBuffValue = null;

    public GameObject ObjPositionIdealType = null;

    public GameObject ObjPositionIdealBuffValue = null;

    /// <summary>
    /// These are string table indices for the buff header labels, looked up per reward type in
    /// SetData.
    /// </summary>
    private readonly int STATIC_STRING_INDEX_IDEAL_TYPE = 1005;
    private readonly int STATIC_STRING_INDEX_BUFF_COIN = 1002;
    private readonly int STATIC_STRING_INDEX_BUFF_CLOSET = 1003;
    private readonly int STATIC_STRING_INDEX_BUFF_ENERGY = 1004;

    /// <summary>
    /// npcData and every serialized reference must be set, and m_IdealAbilityType must cast to 0 to
    /// 3 to index the four icon names below; values outside that range make the array index throw.
    /// </summary>
    public void SetData(ClubNPCData npcData, bool IsMyFriend)
    {

        // Colours change only in the own-friend case with the buff disabled; for other NPCs the
        // scene colours are left as they are.
        if (IsMyFriend == true && Main.MySaveData.IsFriendEnableBuff() == false)
        {
            TextHeaderIdealType.SetColor(new Color(1, 0, 0));
            TextHeaderBuff.SetColor(new Color(1, 0, 0));
        }


        // COIN puts the value on the coin prefab's own label instead of TextBuffValue. CLOSET_SIZE
        // prefixes "+", so a value of 3 shows "+3". REFILL_TIME appends "%", so a value of 10
        // shows "10%". Any other type leaves the row as the scene set it.
        switch (npcData.m_BuffRewardType)
        {
            case EnumList.RewardType.COIN:
                TextHeaderBuff.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_INDEX_BUFF_COIN) + " ";

                // The cast assumes the asset loaded from the Resources folder is a GameObject
                // prefab.
                GameObject TypeCoinObj = (GameObject)Instantiate(Resources.Load("Prefabs/Club/icon_FlirtCoin"));
                TypeCoinObj.transform.parent = ObjPositionBuffValue.transform;
                TypeCoinObj.transform.localPosition = new Vector3(0, 0, -1);

                // GetComponentInChildren returns the first SpriteText it finds, including one on
                // the root, so the prefab is expected to carry a single label.
                SpriteText TempText = TypeCoinObj.GetComponentInChildren<SpriteText>();

                TempText.Text = npcData.m_nBuffRewardValue.ToString();

                if (IsMyFriend == true)
                {
                    if (Main.MySaveData.IsFriendEnableBuff() == false)
                    {
                        TempText.SetColor(new Color(1, 0, 0));
                    }
                }

                break;
            case EnumList.RewardType.CLOSET_SIZE:
                TextHeaderBuff.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_INDEX_BUFF_CLOSET) + string.Empty;

                TextBuffValue.Text = "+" + npcData.m_nBuffRewardValue.ToString();

                if (IsMyFriend == true)
                {
                    if (Main.MySaveData.IsFriendEnableBuff() == false)
                    {
                        TextBuffValue.SetColor(new Color(1, 0, 0));
                    }
                }
                break;
            case EnumList.RewardType.REFILL_TIME:
                TextHeaderBuff.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_INDEX_BUFF_ENERGY)+ " ";
                TextBuffValue.Text = npcData.m_nBuffRewardValue.ToString() + "%";

                if (IsMyFriend == true)
                {
                    if (Main.MySaveData.IsFriendEnableBuff() == false)
                    {
                        TextBuffValue.SetColor(new Color(1, 0, 0));
                    }
                }
                break;
            default:
                break;
        }


        // The array order must match the ability type enum. For example, a type that casts to 2
        // loads "Prefabs/Club/icon_FlirtSpe".
        string[] IdealTypeAssetName = { "icon_FlirtStr", "icon_FlirtAct", "icon_FlirtSpe", "icon_FlirtCha" };
        GameObject IdealTypeObj = (GameObject)Instantiate(Resources.Load("Prefabs/Club/" + IdealTypeAssetName[(int)npcData.m_IdealAbilityType]));
        
        IdealTypeObj.transform.parent = ObjPositionIdealType.transform;
        IdealTypeObj.transform.localPosition = new Vector3(0, 0, -1);

        SpriteText TypeText = IdealTypeObj.GetComponentInChildren<SpriteText>();
        // For example, level 4 shows "Lv.4".
        TypeText.Text = "Lv." + npcData.m_nIdealAbilityLevel.ToString();


        // The icon level is tied to the ideal buff flag, not to the basic buff flag checked above.
        if (IsMyFriend == true)
        {
            if (Main.MySaveData.IsFriendEnableIdealBuff() == false)
            {
                TypeText.SetColor(new Color(1, 0, 0));
            }
        }


        // This mirrors the first switch using the bonus fields. Here the header is recoloured
        // inside each case, so the default case leaves the header colour untouched.
        switch (npcData.m_BonusBuffRewardType)
        {
            case EnumList.RewardType.COIN:
                TextHeaderIdealBuff.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_INDEX_BUFF_COIN) + " ";

                GameObject IdealBuffCoinObj = (GameObject)Instantiate(Resources.Load("Prefabs/Club/icon_FlirtCoin"));
                
                IdealBuffCoinObj.transform.parent = ObjPositionIdealBuffValue.transform;
                IdealBuffCoinObj.transform.localPosition = new Vector3(0, 0, -1);

                SpriteText IdealTextCoin = IdealBuffCoinObj.GetComponentInChildren<SpriteText>();
                IdealTextCoin.Text = npcData.m_nBonusBuffRewardValue.ToString();


                if (IsMyFriend == true)
                {
                    if (Main.MySaveData.IsFriendEnableIdealBuff() == false)
                    {
                        TextHeaderIdealBuff.SetColor(new Color(1, 0, 0));
                        IdealTextCoin.SetColor(new Color(1, 0, 0));
                    }
                }


                break;
            case EnumList.RewardType.CLOSET_SIZE:
                TextHeaderIdealBuff.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_INDEX_BUFF_CLOSET) + " ";
                TextIdealBuffValue.Text = "+" + npcData.m_nBonusBuffRewardValue.ToString();

                
                if (IsMyFriend == true)
                {
                    if (Main.MySaveData.IsFriendEnableIdealBuff() == false)
                    {
                        TextHeaderIdealBuff.SetColor(new Color(1, 0, 0));
                        TextIdealBuffValue.SetColor(new Color(1, 0, 0));
                    }
                }

                break;
            case EnumList.RewardType.REFILL_TIME:
                TextHeaderIdealBuff.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_INDEX_BUFF_ENERGY) + " ";
                TextIdealBuffValue.Text = npcData.m_nBonusBuffRewardValue.ToString() + "%";


                if (IsMyFriend == true)
                {
                    if (Main.MySaveData.IsFriendEnableIdealBuff() == false)
                    {
                        TextHeaderIdealBuff.SetColor(new Color(1, 0, 0));
                        TextIdealBuffValue.SetColor(new Color(1, 0, 0));
                    }
                }

                break;
            default:
                break;
        }
        return;
    }

    /// <summary>
    /// GetComponentsInChildren(true) also returns inactive children, so labels that are hidden now
    /// still get their text. Each name check is an independent exact match, and a label whose name
    /// matches none of them keeps its prefab text.
    /// </summary>
    void Start()
    {
        SpriteText[] TxtList = this.gameObject.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText control in TxtList)
        {
            if (control.name == "TEXT_Friend_IdealType")
            {
                control.Text = Main.g_StringDataTable.GetStringData(150);
            }
            if (control.name == "TEXT_Gift")
            {
                control.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_ID.GIFT);
            }
            if (control.name == "TEXT_Date")
            {
                control.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_ID.DATE);
            }
            if (control.name == "TEXT_BreakUp")
            {
                control.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_ID.BEAKEUP);
            }
        }
    }

}
