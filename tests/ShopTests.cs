/*
 * Walks the title shop, the title's gift offers and the picker's buy dialogs, checking that every
 * press places a billing order and that goods are granted only when
 * GameActivity.PayNextOrders(true) makes orders succeed. Keys, Stamina and Cap read PlayerPrefs
 * directly with defaults 0, 20 and 20, which match the counters shown before anything is saved.
 * Goods fixes the order of the nine shop buttons; the unpaid test's paycode list and the paid
 * test's adds table follow the same order, so the three must change together. After a paid
 * first-purchase gift, its button shows sold out in the shop and stays disabled.
 */
using System.Linq;
using Android;
using UnityEngine;
using Xunit;

/// <summary>The shop, and the purchases of the title's gifts and the picker's dialogs, unpaid and paid.</summary>
public class ShopTests : GameTest
{
    static int Keys { get { return PlayerPrefs.GetInt("keys", 0); } }
    static int Stamina { get { return PlayerPrefs.GetInt("manualvalue", 20); } }
    static int Cap { get { return PlayerPrefs.GetInt("maxhealth", 20); } }
    /// <summary>
    /// Shop and dialogs are instantiated prefabs, so their roots carry the (Clone) suffix; Shown
    /// takes a path to reach child objects.
    /// </summary>
    static bool Open(string name) { return Obj(name + "(Clone)") != null; }
    static bool Shown(string path) { return Obj(path) != null; }

    static void OpenShop()
    {
        Do("tap ShopButton");
        Wait(0.5f);
    }

    /// <summary>Presses a buy button on its tab: the shop asks billing on the press.</summary>
    static void Buy(string tab, string button)
    {
        // The tab is tapped first so that its interface is the one shown when the button is
        // tapped.
        Do("tap " + tab, "tap " + button);
        Wait(0.1f);
    }

    /// <summary>
    /// Each entry is { tab, button }.
    /// </summary>
    static readonly string[][] Goods =
    {
        new[] { "GiftShopButton", "buyGift1" }, new[] { "GiftShopButton", "buyGift2" }, new[] { "GiftShopButton", "buyGift3" },
        new[] { "KeyShopButton", "buyKey1" }, new[] { "KeyShopButton", "buyKey2" }, new[] { "KeyShopButton", "buyKey3" },
        new[] { "ManualvalueShopButton", "buyManualvalue1" }, new[] { "ManualvalueShopButton", "buyManualvalue2" },
        new[] { "ManualvalueShopButton", "buyMaxHealth" },
    };

    [Fact]
    public void ShopOpensSwitchesTabsAndCloses()
    {
        ToTitle();
        OpenShop();
        // Opening the shop sets the title's dialog flag and starts on the gift tab: its on marker
        // and the key tab's off marker are shown.
        Assert.True(TitleSceneControl.isDialogOn);
        Assert.True(Shown("GiftInterface") && Shown("GiftShopButton/on") && Shown("KeyShopButton/off"));
        Assert.False(Shown("KeyInterface") || Shown("GiftShopButton/off"));
        Do("tap KeyShopButton");
        Assert.True(Shown("KeyInterface") && Shown("KeyShopButton/on") && Shown("GiftShopButton/off"));
        Assert.False(Shown("GiftInterface") || Shown("ManualvalueInterface") || Shown("KeyShopButton/off"));
        Do("tap ManualvalueShopButton");
        Assert.True(Shown("ManualvalueInterface") && Shown("ManualvalueShopButton/on") && Shown("KeyShopButton/off"));
        Assert.False(Shown("KeyInterface"));
        Do("tap GiftShopButton");
        Assert.True(Shown("GiftInterface") && Shown("ManualvalueShopButton/off"));
        Do("tap CloseButton");
        Wait(0.5f);
        Assert.False(Open("Shop") || TitleSceneControl.isDialogOn || SelectControl.DialogIsOn);

        // SceneManager's own opening, closed by Escape: the title stays (Escape quits only with no dialog).
        SceneManager.instance.CreateShop();
        Wait(0.5f);
        // The shop's counters show the defaults: 0 keys and 20/20.
        Assert.Equal("0", Text("keyNum"));
        Assert.Equal("20/20", Text("manualvalue"));
        Do("key Escape");
        Wait(0.5f);
        Assert.False(Open("Shop") || TitleSceneControl.isDialogOn || EngineHost.QuitRequested);
        Assert.True(Open("TitleScenes"));
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothing()
    {
        ToTitle();
        OpenShop();
        foreach (string[] good in Goods) Buy(good[0], good[1]);
        // Each of the nine presses placed one order even though none was paid, with the paycode
        // suffixes in Goods' order.
        Assert.Equal(new[] { "01", "02", "03", "06", "07", "08", "10", "11", "12" }.Select(n => "YOUR_PAYCODE_" + n),
            UnityPlayer.currentActivity.Orders);
        Assert.Equal(0, Keys);
        Assert.Equal(20, Stamina);
        Assert.Equal(20, Cap);
        Assert.Equal("0", Text("keyNum"));
        Assert.Equal("20/20", Text("manualvalue"));
        Do("tap GiftShopButton");
        // A failed order leaves the first-purchase gift buyable and its flag unset.
        Assert.True(Obj("buyGift1").GetComponent<tk2dUIItem>().enabled);
        Assert.False(PlayerPrefsX.GetBool("HasBuyGift_shouChong"));
        Assert.True(Open("Shop"));
    }

    [Fact]
    public void EachPaidGoodIsGrantedAndCounted()
    {
        ToTitle();
        GameActivity.PayNextOrders(true);
        OpenShop();
        // keys, stamina, cap added by each good in Goods' order
        int[][] adds =
        {
            new[] { 2, 5, 0 }, new[] { 3, 5, 5 }, new[] { 8, 0, 0 }, new[] { 2, 0, 0 }, new[] { 4, 0, 0 }, new[] { 6, 0, 0 },
            new[] { 0, 5, 0 }, new[] { 0, 20, 0 }, new[] { 0, 0, 5 },
        };
        // Each good is checked against counts read just before its press, so a wrong grant fails
        // on the good that caused it.
        for (int i = 0; i < Goods.Length; i++)
        {
            int keys = Keys, stamina = Stamina, cap = Cap;
            Buy(Goods[i][0], Goods[i][1]);
            // Zip adds the good's deltas to the earlier counts: buyGift2 after buyGift1 turns 2,
            // 25, 20 into 5, 30, 25.
            Assert.Equal(new[] { keys, stamina, cap }.Zip(adds[i], (a, b) => a + b), new[] { Keys, Stamina, Cap });
            Assert.Equal(Keys.ToString(), Text("keyNum"));
            Assert.Equal(Stamina + "/" + Cap, Text("manualvalue"));
        }
        // Totals: stamina 20 + 5 + 5 + 5 + 20 = 55 and cap 20 + 5 + 5 = 30; keys sum to 25, as the
        // picker shows below.
        Assert.Equal("55/30", Text("manualvalue"));

        // The first-purchase gift is sold out, in this shop and the next one.
        Assert.True(PlayerPrefsX.GetBool("HasBuyGift_shouChong"));
        Do("tap GiftShopButton");
        Assert.True(Shown("buyGift1/SoldOut") && !Shown("buyGift1/Price"));
        Do("tap buyGift1");
        // The sold-out button places no order: the count stays at the loop's nine.
        Assert.Equal(9, UnityPlayer.currentActivity.Orders.Count);
        Do("tap CloseButton");
        Wait(0.5f);
        OpenShop();
        // A reopened shop reads the saved flag and disables the button.
        Assert.False(Obj("buyGift1").GetComponent<tk2dUIItem>().enabled);
        Assert.True(Shown("buyGift1/SoldOut") && !Shown("buyGift1/Price"));

        // The picker shows the counts bought.
        Do("tap CloseButton");
        Wait(0.5f);
        Do("tap StartButton");
        Wait(1.5f);
        Assert.Equal("25", Text("Keys_NumText"));
        Assert.Equal("55/30", Text("ManualValue_NumText"));
    }

    [Fact]
    public void GiftDialogsPaidAndRefused()
    {
        // Second visit to the title: the first-purchase offer; refused, it closes and the value gift follows.
        ToPicker();
        Do("tap BackTitle");
        Wait(0.5f);
        Assert.True(Open("Gift_shouChong"));
        Do("tap ConfirmButton");
        Wait(0.5f);
        Assert.False(Open("Gift_shouChong"));
        Assert.True(Open("Gift_chaozhi"));
        Do("tap ConfirmButton");
        Wait(0.5f);
        Assert.False(Open("Gift_chaozhi") || TitleSceneControl.isDialogOn);
        Assert.Equal(new[] { 0, 20, 20 }, new[] { Keys, Stamina, Cap });
        // The refused offers still placed one order each, with MM paycodes, while the counts
        // stayed at 0, 20, 20.
        Assert.Equal(new[] { "<MM_PAYCODE_01>", "<MM_PAYCODE_02>" }, UnityPlayer.currentActivity.Orders);

        // Paid: each grants its goods and closes; the value gift still follows the first-purchase one.
        GameActivity.PayNextOrders(true);
        // For the paid run the offer is opened straight through DialogManager.
        DialogManager.instance.ShowDialog(MoveType.Gift_shouChong, new Vector3(0, 0, -0.2f));
        Wait(0.4f);
        Do("tap ConfirmButton");
        Wait(0.5f);
        // The first-purchase offer grants +2 keys and +5 stamina and the value gift +3, +5 and +5
        // cap, the same as buyGift1 and buyGift2 in the shop.
        Assert.Equal(new[] { 2, 25, 20 }, new[] { Keys, Stamina, Cap });
        Assert.True(PlayerPrefsX.GetBool("HasBuyGift_shouChong"));
        Assert.False(Open("Gift_shouChong"));
        Assert.True(Open("Gift_chaozhi"));
        Do("tap ConfirmButton");
        Wait(0.5f);
        Assert.Equal(new[] { 5, 30, 25 }, new[] { Keys, Stamina, Cap });
        Assert.False(Open("Gift_chaozhi"));
        DialogManager.instance.ShowDialog(MoveType.Gift_changwan, new Vector3(0, 0, -0.2f));
        Wait(0.4f);
        Do("tap ConfirmButton");
        Wait(0.5f);
        // The changwan gift adds 8 keys, 5 to 13, as buyGift3 does.
        Assert.Equal(13, Keys);
        Assert.False(Open("Gift_changwan") || TitleSceneControl.isDialogOn);

        // Bought from the offer: the shop's first-purchase gift is off too.
        OpenShop();
        Assert.False(Obj("buyGift1").GetComponent<tk2dUIItem>().enabled);
    }

    /// <summary>Presses a picker button and the dialog's confirm; the dialog then closes either way.</summary>
    static void PickerDialog(string button, string dialog)
    {
        Do("tap " + button);
        Wait(0.4f);
        Assert.True(Open(dialog));
        Assert.True(SelectControl.DialogIsOn);
        Do("tap ConfirmButton");
        Wait(0.5f);
        // Confirm closes the dialog whether the order succeeded or not, and clears the picker's
        // dialog flag.
        Assert.False(Open(dialog) || SelectControl.DialogIsOn);
    }

    [Fact]
    public void PickerStaminaCapAndKeyDialogsPaidAndRefused()
    {
        ToPicker();
        PickerDialog("BuyManualValueButton", "buyMaxhealth");        // at the cap: raise it
        PickerDialog("BuyKeyButton", "buyKey_E");
        Assert.Equal("20/20", Text("ManualValue_NumText"));
        Assert.Equal("0", Text("Keys_NumText"));
        // Refused dialogs report no Pay analytics event.
        Assert.DoesNotContain(Umeng.AnalyticsService.Events, e => e.StartsWith("Pay"));

        GameActivity.PayNextOrders(true);
        PickerDialog("BuyManualValueButton", "buyMaxhealth");
        // Paid, the cap dialog raises the cap by 5, to 25.
        Assert.Equal("20/25", Text("ManualValue_NumText"));
        Assert.Contains("Pay 10 关卡选择 naipingshangxian x5 @2", Umeng.AnalyticsService.Events);
        PickerDialog("BuyManualValueButton", "buyManualvalue_E");    // below the cap: stamina
        // Stamina 20 is now below the cap of 25, so the stamina dialog opens and adds 1.
        Assert.Equal("21/25", Text("ManualValue_NumText"));
        Assert.Contains("Pay 4 关卡选择 naiping x1 @4", Umeng.AnalyticsService.Events);
        PickerDialog("BuyKeyButton", "buyKey_E");
        Assert.Equal("3", Text("Keys_NumText"));
        Assert.Contains("Pay 12 关卡选择 yaoshi x3 @4", Umeng.AnalyticsService.Events);
        // Orders lists every press in sequence, paid or not: cap and key refused, then cap,
        // stamina and key paid.
        Assert.Equal(new[] { EasySDK.paycode_9, EasySDK.paycode_10, EasySDK.paycode_9, EasySDK.paycode_12, EasySDK.paycode_10 },
            UnityPlayer.currentActivity.Orders);
    }
}
