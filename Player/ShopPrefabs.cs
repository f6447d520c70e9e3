using UnityEngine;
using static Build;

/// <summary>
/// The shop: ShopManager on the root, the shade `bg`, and the `shop` panel that holds the
/// counts, the close button, three tab buttons (child 0 the chosen look, child 1 the other) and
/// three interfaces of three buy buttons each; buyGift1's child 0 shows it bought, child 1 its price.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterShop()
    {
        Prefab("Shop", () =>
        {
            GameObject root = Obj("Shop");
            Script<ShopManager>(root, pre: s =>
            {
                s.bg = Sprite("bg", root, 0, 0, 0.01f).GetComponent<tk2dSprite>();
                s.bg.color = new Color(1, 1, 1, 0);
                s.shop = Sprite("shop", root, 0, 0, -0.01f);
                s.keyNum = Text("keyNum", s.shop, "", 1, 4, -0.01f);
                s.manualvalue = Text("manualvalue", s.shop, "", -1.5f, 4, -0.01f);
                s.CloseButton = Button("CloseButton", s.shop, 2.8f, 4, -0.01f);

                s.GiftShopButton = Tab("GiftShopButton", s.shop, -1.8f, true);
                s.KeyShopButton = Tab("KeyShopButton", s.shop, 0, false);
                s.ManualvalueShopButton = Tab("ManualvalueShopButton", s.shop, 1.8f, false);

                s.GiftInterface = Obj("GiftInterface", s.shop, 0, 0, -0.01f);
                s.KeyInterface = Inactive(Obj("KeyInterface", s.shop, 0, 0, -0.01f));
                s.ManualvalueInterface = Inactive(Obj("ManualvalueInterface", s.shop, 0, 0, -0.01f));
                s.buyGift1 = Good("buyGift1", s.GiftInterface, 0);
                Inactive(Named(Sprite("SoldOut", s.buyGift1.gameObject, 0, 0, -0.01f).GetComponent<tk2dSprite>(), "shop_soldout").gameObject);
                Named(Sprite("Price", s.buyGift1.gameObject, 0, 0, -0.01f).GetComponent<tk2dSprite>(), "shop_price");
                s.buyGift2 = Good("buyGift2", s.GiftInterface, 1);
                s.buyGift3 = Good("buyGift3", s.GiftInterface, 2);
                s.buyKey1 = Good("buyKey1", s.KeyInterface, 0);
                s.buyKey2 = Good("buyKey2", s.KeyInterface, 1);
                s.buyKey3 = Good("buyKey3", s.KeyInterface, 2);
                s.buyManualvalue1 = Good("buyManualvalue1", s.ManualvalueInterface, 0);
                s.buyManualvalue2 = Good("buyManualvalue2", s.ManualvalueInterface, 1);
                s.buyMaxHealth = Good("buyMaxHealth", s.ManualvalueInterface, 2);
            });
            return root;
        });
    }

    /// <summary>A tab button: child 0 the chosen look, child 1 the other, one of them shown.</summary>
    static tk2dUIItem Tab(string name, GameObject parent, float x, bool chosen)
    {
        tk2dUIItem tab = Button(name, parent, x, 3, -0.01f);
        GameObject on = Named(Sprite("on", tab.gameObject, 0, 0, -0.01f).GetComponent<tk2dSprite>(), "tab_on").gameObject;
        GameObject off = Named(Sprite("off", tab.gameObject, 0, 0, -0.01f).GetComponent<tk2dSprite>(), "tab_off").gameObject;
        (chosen ? off : on).SetActive(false);
        return tab;
    }

    /// <summary>The buy button of the i-th good of an interface, one row each.</summary>
    static tk2dUIItem Good(string name, GameObject parent, int i)
    {
        return Button(name, parent, 0, 1.5f - 1.7f * i, -0.01f);
    }
}
