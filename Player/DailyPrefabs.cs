/*
 * Registers builders for three reward prefabs. Each creates a root and hands its script the parts
 * it needs in a pre callback, then returns the root. The prize wheel's root starts at zero scale.
 * Each of the calendar's five day cells gets its own day number. Every slot machine shares one
 * element asset, built once outside its builder.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The daily rewards: the prize wheel that `_data` opens (TurnTablePrefab), and the reward
/// calendar (dayreward) and slot machine (PullBar) that nothing in the code opens: `spawn` them.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// Adds a Collider to the button's object and returns the same button, so it can wrap a Button
    /// call inside a field assignment.
    /// </summary>
    static tk2dUIItem Pressable(tk2dUIItem button)
    {
        button.gameObject.AddComponent<Collider>();
        return button;
    }

    static partial void RegisterDaily()
    {
        Prefab("TurnTablePrefab", () =>
        {
            GameObject root = Obj("TurnTablePrefab", null, 0, 0, -0.5f);
            // Zero scale keeps the whole wheel, children included, at no size until something
            // scales the root.
            root.transform.localScale = Vector3.zero;
            Script<TurnTable>(root, pre: t =>
            {
                t.turntableepanel = Sprite("turntableepanel", root);
                t.pointer = Sprite("pointer", t.turntableepanel, 0, 0, -0.01f).GetComponent<tk2dSprite>();
                t.start = Pressable(Button("start", t.turntableepanel, 0, -3, -0.02f));
                t.boxeffect = Sprite("boxeffect", root, 0, 3, -0.01f);
                t.boxeffect.AddComponent<tk2dSpriteAnimator>();
                // The smoke and the gift panel start inactive. The gift panel's sprite and getgift
                // button are its children, so they start inactive with it.
                t.smokeeffect = Inactive(Sprite("smokeeffect", root, 0, 3, -0.02f));
                t.smokeeffect.AddComponent<tk2dSpriteAnimator>();
                t.sendgiftpanel = Inactive(Sprite("sendgiftpanel", root, 0, 0, -0.05f));
                t.giftsprite = Sprite("giftsprite", t.sendgiftpanel, 0, 0.5f, -0.01f).GetComponent<tk2dSprite>();
                t.getgift = Pressable(Button("getgift", t.sendgiftpanel, 0, -1.5f, -0.01f));
                Sprite("label", t.getgift.gameObject, 0, 0, -0.01f);
            });
            return root;
        });

        Prefab("dayreward", () =>
        {
            GameObject root = Obj("dayreward", null, 0, 0, -0.5f);
            Script<dayreward>(root, pre: d => d.commite = Pressable(Button("commite", root, 0, -3, -0.02f)));
            for (int day = 1; day <= 5; day++)
            {
                // Gives each callback its own copy. A C# for loop shares one day variable across
                // iterations, and that variable ends at 6.
                int daynub = day;
                // Cells sit 1.5 apart: days 1 to 5 land at x -3, -1.5, 0, 1.5 and 3.
                GameObject cell = Sprite("day" + day, root, -3 + 1.5f * (day - 1), 0, -0.01f);
                // The day's marks (shade, claimed, come tomorrow) show their field names.
                Script<dayrewardmanag>(cell, m =>
                {
                    foreach (GameObject mark in new[] { m.yingyin, m.yilingqu, m.mingtianlailing })
                        Inactive(Named(mark.GetComponent<tk2dSprite>(), mark.name).gameObject);
                }, m => m.daynub = daynub);
            }
            return root;
        });

        // Built once here rather than inside the PullBar builder, so every PullBar gets this same
        // object as its elements.
        GameObject element = EngineHost.BuildAsset(() =>
        {
            GameObject go = Sprite("element");
            go.AddComponent<elementmove>();
            return go;
        });
        Prefab("PullBar", () =>
        {
            GameObject root = Obj("PullBar", null, 0, 0, -0.5f);
            Script<PullBarcontrol>(root, pre: p =>
            {
                p.elements = element;
                // Loads the Shop prefab by name. The as cast gives null if that load finds no
                // GameObject.
                p.shopinterfacee = Resources.Load("Shop") as GameObject;
                p.bg = Sprite("bg", root, 0, 0, 0.01f).AddComponent<tk2dSpriteAnimator>();
                p.bg.defaultClip = "win";
                p.ScrollableArea_Vertical1 = Obj("ScrollableArea_Vertical1", root, -1.4f, 0, -0.01f);
                p.ScrollableArea_Vertical2 = Obj("ScrollableArea_Vertical2", root, 0, 0, -0.01f);
                p.ScrollableArea_Vertical3 = Obj("ScrollableArea_Vertical3", root, 1.4f, 0, -0.01f);
                p.spinbutton = Button("spinbutton", root, 0, -3.5f, -0.02f);
                p.buybutton = Button("buybutton", root, -2, -3.5f, -0.02f);
                p.CloseButton = Button("CloseButton", root, 2.5f, 4, -0.02f);
                p.spinnubtext = Text("spinnubtext", root, "", 0, -2.5f, -0.02f);
                p.diamondnub = Text("diamondnub", root, "", -1.5f, 3.5f, -0.02f);
                p.keynub = Text("keynub", root, "", 1.5f, 3.5f, -0.02f);
            });
            return root;
        });
    }
}
