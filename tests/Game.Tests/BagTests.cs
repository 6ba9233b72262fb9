/*
 * Bag panels are driven as a player would drive them. Each step opens a panel through the console
 * or a click, reads cells' sprite names and texts, clicks buttons through StandIn.Player, and
 * checks the outgoing message with Received against the server log. Received, Language and Push
 * come from the static import of LoginTests. Server-side changes are triggered with "gm push" or
 * Push and awaited with LoginTests.Until. The steps depend on one another: later tests use panels
 * left open and items added by earlier ones, so their name order is their run order. The two names
 * starting with "E_" put AutoSell before EquipmentTip.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// The bag panels in the world the login steps reached, against the same in-process stand-in
/// server: the backpack, item info and tips, auto-sell and the overflow bag, opened as a player
/// would (GM "openui") and driven through StandIn.Player. Steps run in name order on one world.
/// </summary>
[Collection("Bag")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class BagTests
{
    /// <summary>
    /// Open panels are found under PanelManager's NORMAL layer in the hierarchy, so every path
    /// starts with this prefix.
    /// </summary>
    const string Normal = "PanelManager/NORMAL/";

    public BagTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        // The test fails here with a clear message if login never reached the world, rather than
        // at some later Find.
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG) != null), "not in the world");
    }

    static GameObject Find(string path)
    {
        // Asserting here makes a wrong path fail at the lookup instead of as a null dereference
        // further on.
        GameObject go = Player.Find(Normal + path);
        Assert.NotNull(go);
        return go;
    }

    static void Click(GameObject go)
    {
        Assert.True(Player.Click(go), go.name);
        // One frame at 30 fps lets the click's effects, such as panels opening, show before the
        // next assert.
        Player.Frame(1f / 30);
    }

    static void Open(string panel)
    {
        Assert.True(CommandConsole.Run("openui " + panel));
        Player.Frame(1f / 30);
        Assert.True(PanelManager.IsOpen(panel));
    }

    static T Cell<T>(string scroll, int row) where T : Component
    {
        // A row number is the child index under the scroll view's content.
        return Find(scroll + "/content").transform.GetChild(row).GetComponent<T>();
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void A_Backpack_ListsTheBag_WearsAnItem_AndFollowsTheServer()
    {
        const string list = "BackpackPanel/VerticalScrollView";
        Open("BackpackPanel");
        Assert.Equal(8, Find(list + "/content").transform.childCount);
        Assert.Equal("item_10001", Cell<BackItemCell>(list, 1).cellmanifest.photo.spriteName);
        Assert.Equal("5", Cell<BackItemCell>(list, 1).cellmanifest.itemval.text);
        // The bag's weapon (grade 20) beats the worn one (grade 10).
        Assert.True(Cell<BackItemCell>(list, 0).cellmanifest.rise.gameObject.activeSelf);
        Assert.Equal("item_10002", Cell<BackItemCell>(list, 7).cellmanifest.photo.spriteName);

        // The clicked weapon's tips show three actions: put-on-sell, sell and equip on the use,
        // resolve and puton buttons, with no take-off button.
        Click(Cell<BackItemCell>(list, 0).gameObject);
        Assert.True(PanelManager.IsOpen("ItemTipsPanel"));
        Assert.Equal(new[] { Language("tips_button_PutOnSell"), Language("tips_button_Sell"), Language("tips_button_Equip") }, new[] { "use", "resolve", "puton" }.Select(b => Text("ItemTipsPanel/btns/" + b + "/Text")));
        Assert.False(Find("ItemTipsPanel/btns/putoff").activeSelf);
        Click(Find("ItemTipsPanel/btns/puton"));
        // The message's arguments are matched as the logged text. Equipping also closes the tips.
        Assert.True(Received("CLIENT_CUSTOMMSG_MOVEITEM(12, 1, 1, 1)"));
        Assert.False(PanelManager.IsOpen("ItemTipsPanel"));

        // Added at 5, removed from 1, and the last slot's amount changes.
        CommandConsole.Run("gm push backpack");
        Assert.True(LoginTests.Until(() => Cell<BackItemCell>(list, 4).cellmanifest.photo.spriteName == "equip_10004"));
        Assert.True(LoginTests.Until(() => Cell<BackItemCell>(list, 7).cellmanifest.itemval.text == "99"));
        // An empty sprite name marks the slot the push removed.
        Assert.Equal(string.Empty, Cell<BackItemCell>(list, 0).cellmanifest.photo.spriteName);
    }

    [Fact]
    public void B_Backpack_Auction_Use_Sort_WingRefine_AndSellingAboveQuality2_AsksFirst()
    {
        const string list = "BackpackPanel/VerticalScrollView";
        Click(Cell<BackItemCell>(list, 1).gameObject);
        Click(Find("ItemTipsPanel/btns/use"));
        // For this item the use button opens the auction dialog named after it, and puton sends a
        // use message instead of a move.
        Assert.Equal(GameItemUtil.GetItemName(10001), Text("ExchangesDealUIPanel/name"));
        PanelManager.ClosePanel("ExchangesDealUIPanel");
        Click(Cell<BackItemCell>(list, 1).gameObject);
        Click(Find("ItemTipsPanel/btns/puton"));
        Assert.True(Received("CLIENT_CUSTOMMSG_USEITEM(12, 2)"));

        Click(Find("BackpackPanel/seiri"));
        Assert.True(Received("CLIENT_CUSTOMMSG_ARANGEITEM(12, 1, 8)"));
        // Sorting starts a countdown on the label from 5. RunUntil with a condition that never
        // holds runs the full 5.2 seconds, after which the label returns to its idle text.
        Assert.Equal(string.Format(Language("BackpackPanel_text_1"), 5), Text("BackpackPanel/seiri/Text"));
        Player.RunUntil(() => false, 1f / 30, 5.2f);
        Assert.Equal(Language("BackpackPanel_text_2"), Text("BackpackPanel/seiri/Text"));

        // The wing refine is called on the panel directly and is expected to open the equipment
        // picker.
        PanelManager.GetPanel<BackpackPanel>("BackpackPanel").DoRefineWing();
        Assert.True(PanelManager.IsOpen("EquipSelectPanel"));
        PanelManager.ClosePanel("EquipSelectPanel");

        // The armour the server added at slot 5 is of quality 3.
        Click(Cell<BackItemCell>("BackpackPanel/VerticalScrollView", 4).gameObject);
        Assert.Equal(Language("tips_button_Sell"), Text("ItemTipsPanel/btns/use/Text"));
        Click(Find("ItemTipsPanel/btns/use"));
        // Selling above quality 2 first asks for confirmation naming the item. Nothing goes to the
        // server until ok is clicked.
        Assert.Contains(Language("name_10004"), Text("CommonMessagePanel/msg"));
        Assert.DoesNotContain(LoginTests.ServerLog(), l => l.Contains("CLIENT_CUSTOMMSG_AUTO_SELL"));
        Click(Find("CommonMessagePanel/ok"));
        Assert.True(Received("CLIENT_CUSTOMMSG_AUTO_SELL(5)"));
    }

    [Fact]
    public void C_ItemInfo_ItemTips_WingTips_FromTheBagAndTheRoleBackpack()
    {
        // An item without actions gets the "where to get" links; a link opens its panel.
        Click(Cell<BackItemCell>("BackpackPanel/VerticalScrollView", 3).gameObject);
        // This item has no actions, so the tips show its function text and the where-to-get link
        // trigger.
        Assert.Equal(ConfigManager.Get<LanguagePackLoader>().GetConfig("tips_func_10007"), Text("ItemTipsPanel/content/item_tips_1"));
        Click(Find("ItemTipsPanel/hrefEventTrigger"));
        Assert.Equal(Language("href_photo_1"), Text("ItemTipsPanel/hrefEventPanel/content/0/photo_text"));
        Click(Find("ItemTipsPanel/hrefEventPanel/content/0"));
        Assert.True(PanelManager.IsOpen("TemporarilyBackpackPanel"));
        PanelManager.ClosePanel("TemporarilyBackpackPanel");

        // The worn wing beside the bag: the tip with the wing tips.
        Open("RoleBackpackPanel");
        GameObject wing = Find("RoleBackpackPanel/equipBox/equip8");
        // The count is taken before the click so the assert proves that opening the wing tip
        // logged no error.
        int errors = Player.Errors.Count;
        Click(wing);
        Assert.Equal(errors, Player.Errors.Count);
        Assert.True(Find("ItemTipsPanel/WingTips").activeSelf);
        Assert.Equal("40", Text("ItemTipsPanel/WingTips/Message/grade/score1/equip_Score"));
        Assert.True(Find("ItemTipsPanel/WingTips/Message/equip_label").activeSelf);
        Assert.Equal(Language("name_10005"), Text("ItemTipsPanel/WingTips/Message/equip_name"));
        PanelManager.ClosePanel("ItemTipsPanel");

        // The medicine quick-slot cell opens the item info: use it, then discard part of the stack.
        ItenSkillCell potion = Find("RoleBackpackPanel/ItemBox/item1").GetComponent<ItenSkillCell>();
        Assert.Equal("item_10001", potion.cellmanifest.medicinePhoto.spriteName);
        // The amount is read from the server's tool view, so the expected texts follow whatever
        // the server sent.
        int amount = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL).GetViewObject(1).GetProperty<int>("Amount");
        Assert.Equal(amount.ToString(), potion.cellmanifest.medicineNum.text);
        Click(potion.gameObject);
        Assert.Equal(Language("item_name_10001"), Text("ItemInfoPanel/itemName"));
        Assert.Equal(amount.ToString(), Text("ItemInfoPanel/itemNumValue"));
        Click(Find("ItemInfoPanel/useButton"));
        Assert.True(Received("CLIENT_CUSTOMMSG_USE_SKILL(1001,"));
        Click(Find("ItemInfoPanel/UnLoadButton"));
        // The Slider's value setter fires onValueChanged on a change, so the panel updates as if
        // dragged. The count uses integer halving: an amount of 7 shows "3/7" and deletes 3.
        Find("ItemInfoPanel/BatchUsePanel/giveUpSlider").GetComponent<Slider>().value = 0.5f;
        Assert.Equal(amount / 2 + "/" + amount, Text("ItemInfoPanel/BatchUsePanel/giveUpEquipNum"));
        Click(Find("ItemInfoPanel/BatchUsePanel/ok"));
        Assert.True(Received("CLIENT_CUSTOMMSG_DELETEITEM(1, 1, " + amount / 2 + ")"));
        Click(Find("ItemInfoPanel/exit"));
        PanelManager.ClosePanel("RoleBackpackPanel");
    }

    [Fact]
    public void D_AutoSell_ListsTheCandidates_CancelOne_SellsTheRest()
    {
        const string list = "SellEquipPanel/scroll";
        Click(Find("BackpackPanel/sell"));
        Assert.True(PanelManager.IsOpen("SellEquipPanel"));
        // Equipment bag: 2 (grade 5 <= worn 10), 4 (another class) and the last slot 40.
        Assert.Equal(3, Find(list + "/content").transform.childCount);
        // 100 is the candidates' total. Leaving out row 1 drops it to 70, and the sale then sends
        // only slots 2 and 40, so row 1 was slot 4.
        Assert.Equal("100", Text("SellEquipPanel/count"));
        Click(Cell<SellBagItemCell>(list, 1).gameObject);
        Assert.Equal("70", Text("SellEquipPanel/count"));
        Click(Find("SellEquipPanel/sell"));
        Assert.True(Received("CLIENT_CUSTOMMSG_AUTO_SELL(2, 40)"));
        Assert.False(PanelManager.IsOpen("SellEquipPanel"));
    }

    [Fact]
    public void E_AutoSell_ComparesWithWhatIsWornNow()
    {
        // The worn weapon goes from grade 10 to 20: the grade-15 weapon (slot 3) is a candidate too.
        NetObject worn = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP).GetViewObject(1);
        CommandConsole.Run("gm push wearBetter");
        Assert.True(LoginTests.Until(() => worn.GetProperty<int>("Grade") == 20));
        Click(Find("BackpackPanel/sell"));
        // With the better weapon worn, the grade-15 weapon joins the candidates, giving four rows.
        Assert.Equal(4, Find("SellEquipPanel/scroll/content").transform.childCount);
        Assert.Equal("180", Text("SellEquipPanel/count"));
        Click(Find("SellEquipPanel/exit"));
    }

    [Fact]
    public void E_EquipmentTipAfterAPotion_WornPieceWithTheBagClosed_AutoSellTree()
    {
        const string list = "BackpackPanel/VerticalScrollView";
        Click(Cell<BackItemCell>(list, 1).gameObject);
        Assert.Contains(Language("name_10001"), Text("ItemTipsPanel/item_name"));
        // The armour the server added at slot 5.
        Click(Cell<BackItemCell>(list, 4).gameObject);
        Assert.Contains(Language("name_10004"), Text("ItemTipsPanel/item_name"));
        // The icon is an SImage, so its spriteName is compared directly.
        Assert.Equal("equip_10004", Find("ItemTipsPanel/item_icon").GetComponent<SImage>().spriteName);
        PanelManager.ClosePanel("ItemTipsPanel");
        PanelManager.ClosePanel("BackpackPanel");

        Open("RoleBackpackPanel");
        // A worn piece clicked with the bag closed opens EquipInfoPanel rather than ItemTipsPanel.
        Click(Find("RoleBackpackPanel/equipBox/equip1"));
        Assert.Contains(Language("name_10003"), Text("EquipInfoPanel/name"));
        PanelManager.ClosePanel("EquipInfoPanel");
        PanelManager.ClosePanel("RoleBackpackPanel");

        // Equipment bag: the green (2, 3, 4, 40) and white (5) pieces, not the blue one (1).
        Assert.True(SmartTests.Run("<action_sell />"));
        Assert.True(Received("CLIENT_CUSTOMMSG_AUTO_SELL(2, 3, 4, 5, 40)"));
    }

    [Fact]
    public void F_Overflow_ListsTakesOne_TakesAll_AndClosesWhenEmpty()
    {
        const string list = "TemporarilyBackpackPanel/ScrollView";
        PanelManager.ClosePanel("BackpackPanel");
        Open("TemporarilyBackpackPanel");
        Assert.Equal("item_10001", Cell<TemporarilyBackItemCell>(list, 1).cellmanifest.photo.spriteName);
        // The row at index 1 goes out as part 2.
        Click(Cell<TemporarilyBackItemCell>(list, 1).gameObject);
        Assert.True(Received("CLIENT_CUSTOMMSG_GET_SURPLUS_BAG_ONE_PART(2)"));
        CommandConsole.Run("gm push takeOne");
        // Once taken, the row keeps its place but shows no amount and hides its photo.
        Assert.True(LoginTests.Until(() => Cell<TemporarilyBackItemCell>(list, 1).cellmanifest.itemval.text == string.Empty
            && !Cell<TemporarilyBackItemCell>(list, 1).cellmanifest.photo.gameObject.activeSelf));

        Click(Find("TemporarilyBackpackPanel/extract"));
        Assert.True(Received("CLIENT_CUSTOMMSG_GET_SURPLUS_BAG()"));
        CommandConsole.Run("gm push takeAll");
        // After the server empties the overflow bag, the panel closes itself.
        Assert.True(LoginTests.Until(() => !PanelManager.IsOpen("TemporarilyBackpackPanel")));
        Assert.True(Received("CLIENT_CUSTOMMSG_ARANGEITEM(12, 1, 8)"));
    }

    [Fact]
    public void G_WearCheck_NamesTheMissingPoints_SpendsThem_ThenWears()
    {
        const string list = "BackpackPanel/VerticalScrollView";
        // The armour is pushed before the bag opens, so the panel lists it at slot 5.
        Push("needyArmor");
        Open("BackpackPanel");
        Assert.True(LoginTests.Until(() => Cell<BackItemCell>(list, 4).cellmanifest.photo.spriteName == "equip_10009"));
        // The armour needs 20 Strength and the player has no points: the dialog only tells so.
        Click(Cell<BackItemCell>(list, 4).gameObject);
        Click(Find("ItemTipsPanel/btns/use"));
        string need = string.Format(Language("PanelTextTools_110"), 20, Language("Strength"));
        // The message is the heading (PanelTextTools_109) followed by each missing requirement
        // (PanelTextTools_110) filled in with the amount and the attribute name. The hidden cancel
        // button leaves ok as the only choice.
        Assert.StartsWith(Language("PanelTextTools_109") + need, Text("CommonMessagePanel/msg"));
        Assert.False(Find("CommonMessagePanel/cancel").activeSelf);
        Click(Find("CommonMessagePanel/ok"));

        // With 25 points the dialog offers to spend 20 (PROP_POINT); the server's spending brings the wear dialog.
        Push("points");
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetProperty<int>("PropPoint") == 25));
        Click(Cell<BackItemCell>(list, 4).gameObject);
        Click(Find("ItemTipsPanel/btns/use"));
        Assert.Contains(Language("PanelTextTools_114"), Text("CommonMessagePanel/msg"));
        Click(Find("CommonMessagePanel/ok"));
        Assert.True(Received("CLIENT_CUSTOMMSG_PROP_POINT(\"StrengthAdd\", 20)"));
        // Moves already in the log are counted so the wait below needs a new one and isn't
        // satisfied by an earlier match.
        int moves = LoginTests.ServerLog().Count(l => l.Contains("CLIENT_CUSTOMMSG_MOVEITEM(12, 5, 1, 2)"));
        Push("pointsSpent");
        // The panel is checked for presence first because Text's Find would fail the test while
        // the dialog isn't open yet.
        Assert.True(LoginTests.Until(() => Player.Find(Normal + "CommonMessagePanel/msg") != null && Text("CommonMessagePanel/msg") == Language("PanelTextTools_116")));
        Click(Find("CommonMessagePanel/ok"));
        Assert.True(LoginTests.Until(() => LoginTests.ServerLog().Count(l => l.Contains("CLIENT_CUSTOMMSG_MOVEITEM(12, 5, 1, 2)")) > moves));
        PanelManager.ClosePanel("BackpackPanel");
    }
}
