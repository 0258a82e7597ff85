// The buttons' OnClick lists, as the game's prefabs and scenes held them, in one place: for each component,
// the button object (the field that holds it, a child of that name where the code names none, or "" for its
// own object) and the method it calls, with an argument only where the button passes one. The panels' prefab
// templates are registered here; the scenes' setups wire their own objects (Scenes.Wire).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Turns a flat list of alternating button and method names into triples with no argument, e.g.
    /// On("PayBtn", "Pay", "CloseBtn", "CloseSaleUI") gives ("PayBtn", "Pay", null) and
    /// ("CloseBtn", "CloseSaleUI", null). Because pairs.Length / 2 rounds down, an odd last name is
    /// dropped.
    /// </summary>
    static (string button, string method, object argument)[] On(params string[] pairs)
    {
        return Enumerable.Range(0, pairs.Length / 2).Select(i => (pairs[2 * i], pairs[2 * i + 1], (object)null)).ToArray();
    }

    /// <summary>
    /// The key is the exact type that declares the buttons. Wire walks from a component's own type
    /// up its base types, so a subclass also gets every entry of its bases. ReadBuy is written out
    /// in full because its close button passes true.
    /// </summary>
    static readonly Dictionary<Type, (string button, string method, object argument)[]> OnClicks =
        new Dictionary<Type, (string, string, object)[]>
    {
        { typeof(LevelSceneUI), On("SetBtn", "OpenBtn", "Setting_Btn_01", "OpenSettingUI", "Setting_Btn_02", "OpenInvitesUI",
            "Setting_Btn_03", "OpenMessageUI", "Setting_Btn_05", "ClickOpenCdKeyUI", "SaleBtn", "OpenSaleUI",
            "H24Btn", "OpenReward24", "ChinaVIPBtn", "OpenBuyChinaVip", "ChallengeBtn", "OpenChallenge",
            "addGold", "OpenBuyGoldUI", "addChinaGB", "OpenBuyChinaDJUI", "addStar", "OpenBuyLivesUI",
            "SignBtn", "OpenSignBtnUI", "ChinaLB1Btn", "ClickOpenSale1", "SignChina", "ClickOpenSignChina",
            "DaojuLibaoChina", "ClickOpenDaojuLibaoChina", "dingshijiangliBtn", "OpenDingshijiangliChina",
            "LotterUIBtn", "OpenLotteryUI", "GoogleLibaoBtn", "OpenGoogleLB", "GoogleVIPBtn", "OpenGoogleBuyVip",
            "FaceBookKeyBtn", "Open_FBFree", "CdKeyBtn", "OpenCdKey", "ChinaLBeibaoBtn", "ClickOpenBeibaoUI") },
        { typeof(GamePanelUI), On("Pause_Btn", "Pause", "Skill1_Btn", "spoonSkill", "Skill2_Btn", "skill_dropper",
            "Skill3_Btn", "skill_brush", "Skill4_Btn", "skill_xipai", "Skill5_Btn", "skill_cream", "PlayLevelEditor", "PlayLevelEditor") },
        { typeof(LevelEditor), On("CreateMap", "CreateMap", "LoadLevel", "selectLoadLevel", "SaveLevel", "SaveLevel",
            "SaveLevelPlay", "SaveLevelPlay", "DeleteLevel", "deleteLevelData", "mubiao", "mubiao") },
        { typeof(EditorLevelType), On("dingdan", "dingdan", "laohu", "laohu", "mubiao", "mubiao") },
        { typeof(EditorSelectObj), On("", "SelectObj") },
        { typeof(EditorLevelTypeObj), On("", "Select") },
        { typeof(EditorLevelSelectObj), On("", "select") },
        { typeof(PlayUI), On("Play_Btn", "PlayGame", "Close_Btn", "Play_CloseUI", "AdRewardBtn", "RewardBtnClick") },
        { typeof(BuyLivesUI), On("Add_Power_Btn", "buyPower", "Close_Btn", "CloseAnimation", "Ask_Facebook_Btn", "OpenLivesAsk") },
        { typeof(BuyLivesChinaUI), On("Add_Power_Btn", "buyPower", "Close_Btn", "CloseAnimation") },
        { typeof(GoldShopUI), On("CloseBtn", "CloseGoldUI") },
        { typeof(BuyGoldeUI_Lgold), On("Pay_Btn", "Pay") },
        { typeof(BuySaleUI), On("PayBtn", "Pay", "CloseBtn", "CloseSaleUI") },
        { typeof(SalePackUI), On("PayBtn", "Pay", "CloseBtn", "CloseSaleUI") },
        { typeof(SaleChinaUI), On("Pay_Btn", "Pay", "Close_Btn", "SaleClose") },
        { typeof(BuySkillUI), On("Pay_Btn", "buySkill", "Close_Btn", "BuySkillCloseUI") },
        { typeof(ReadBuy), new[] { ("BuyBtn", "Buy", (object)null), ("CloseBtn", "CloseUI", (object)true) } },
        { typeof(LivesUI), On("CloseBtn", "CloseLivesUI") },
        { typeof(BeiBaoUI), On("CloseBtn", "CloseBeiBaoUI") },
        { typeof(GoogleVideoUI), On("VideoBtn", "ClickVideo", "CloseBtn", "CloseVideoUI") },
        { typeof(VipDailyRewardUI), On("RewardBtn", "ClickReward", "CloseBtn", "CloseVipUI") },
        { typeof(VipReward1UI), On("CloseBtn", "CloseVipUI") },
        { typeof(SignUI), On("ContinueBtn", "ClickUpdate", "Close_Btn", "ClickClose") },
        { typeof(SignChinaUI), On("ContinueBtn", "ClickUpdate", "Close_Btn", "ClickClose") },
        { typeof(FreeDropsUI), On("EnterBtn", "GoURL") },
        { typeof(FreeDropsChinaUI), On("EnterBtn", "GoURL") },
        { typeof(FirendsUI), On("PayBtn", "Pay", "CloseBtn", "CloseFirendsUI") },
        { typeof(FaceBookJoinUI), On("PayBtn", "Pay", "CloseBtn", "CloseSaleUI") },
        { typeof(SettingUI), On("Close_Btn", "SettingClose", "CloseBtnChina", "SettingClose", "Setting_Connect_Btn", "FacebookLogin",
            "MusicScrollbar", "setMusicBtn", "SoundScrollbar", "setSoundBtn") },
        { typeof(ExitUI), On("ContinueBtn", "ClickContinue", "Close_Btn", "ClickClose", "Quit_Btn", "ClickExit") },
        { typeof(ChallengeUI), On("Close_Btn", "Quit") },
        { typeof(ClosePanelUI), On("Close_Btn", "ClickClose") },
        { typeof(LotteryUI), On("Spin_Btn", "ClickSpin") },
        { typeof(WinUI), On("Next_Btn", "ClickNext", "Close_Btn", "ClickClose") },
        { typeof(LoseUI), On("Retry_Btn", "ClickRetry", "Close_Btn", "ClickClose") },
        { typeof(LoseBuyStepUI), On("Buy_Btn", "ClickBuy", "Close_Btn", "ClickClose") },
        { typeof(PauseUI), On("Continue_Btn", "ClickContinue", "Replay_Btn", "ClickReplay", "Quit_Btn", "ClickQuit") },
        { typeof(UnlookUI), On("Close_Btn", "ClickClose") },
    };

    /// <summary>A list row that a panel clones (the field that holds it and the row's component): a prefab of
    /// its own, with its buttons.</summary>
    static readonly Dictionary<Type, (string field, Type row)> Rows = new Dictionary<Type, (string, Type)>
    {
        { typeof(GoldShopUI), ("LGoldObj", typeof(BuyGoldeUI_Lgold)) },
    };

    /// <summary>Gives the component's buttons (its type's and its base types') their OnClick.</summary>
    public static void Wire(Component component)
    {
        // The walk stops when it reaches MonoBehaviour, so the component's type has to derive from
        // it; MonoBehaviour itself and any types above it are never looked up.
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            if (OnClicks.TryGetValue(t, out var calls))
                foreach (var (name, method, argument) in calls)
                {
                    // The name resolves to the button's object in the order ButtonObject gives.
                    GameObject go = ButtonObject(component, name);
                    // An existing Button is reused and one is added only when none is found. Two
                    // entries that resolve to the same object therefore append to one Button's
                    // OnClick list, as SettingUI's two close buttons might if both names fall on
                    // one object.
                    Button button = go.GetComponents<Button>().FirstOrDefault() ?? go.AddComponent<Button>();
                    // Added as a persistent listener so that GameHost.Calls can find it later
                    // through GetPersistentMethodName and GetPersistentTarget. The argument is the
                    // one in the table, null for every entry built by On.
                    button.onClick.AddPersistentListener(component, method, argument);
                }
            // Only a type listed in Rows has a row. For GoldShopUI the row is registered as
            // "Prefabs/GoldShopUI/LGoldObj", with a BuyGoldeUI_Lgold on it.
            if (Rows.TryGetValue(t, out var row))
            {
                GameObject template = new GameObject(row.field) { isPlaceholder = true };
                // The template is deactivated before its component is added, so that component's
                // Awake does not run while it is being built and wired.
                template.SetActive(false);
                // A recursive Wire gives the row's own buttons their OnClick, from the row type's
                // entry in OnClicks.
                Wire(template.AddComponent(row.row));
                Resources.RegisterPrefab("Prefabs/" + t.Name + "/" + row.field, template);
                template.SetActive(true);   // out of the scene, so it never runs; its clones start active
                // GetField with no binding flags finds only public instance fields, so the row
                // field named in Rows must be public on the panel type.
                t.GetField(row.field).SetValue(component, template);
            }
        }
    }

    /// <summary>
    /// Finds the object a button entry names. The order is: "" means the component's own object,
    /// then a public or non-public instance field holding a GameObject or a Component, then a
    /// direct child of that name. If none of these matches, a new child of that name is made under
    /// the component, e.g. "Close_Btn" on a panel with no such field or child.
    /// </summary>
    static GameObject ButtonObject(Component component, string name)
    {
        if (name == "") return component.gameObject;
        FieldInfo field = component.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        // A missing field and a field whose value is null both fall through to the child lookup.
        object value = field?.GetValue(component);
        if (value is GameObject go) return go;
        if (value is Component c) return c.gameObject;
        Transform child = component.transform.Find(name);
        if (child != null) return child.gameObject;
        go = new GameObject(name);
        // Passing false keeps the new child's local position as it is.
        go.transform.SetParent(component.transform, false);
        return go;
    }

    /// <summary>Each panel's prefab: its BaseUI class on a blank root, with its buttons' OnClick.</summary>
    public static void RegisterPanels()
    {
        // GetUIClass is a non-public instance method of UIManager, so it is reached through
        // reflection and invoked on the UIManager singleton once for each EnumUIType value.
        MethodInfo uiClass = typeof(UIManager).GetMethod("GetUIClass", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (EnumUIType ui in Enum.GetValues(typeof(EnumUIType)))
        {
            Type type = (Type)uiClass.Invoke(Singleton<UIManager>.Instance, new object[] { ui });
            // An enum value with no panel class gets no prefab.
            if (type == null) continue;
            GameObject panel = new GameObject(ui.ToString()) { isPlaceholder = true };
            // The panel is inactive while its class is added and wired, so that class's Awake
            // waits until a clone of the prefab is activated.
            panel.SetActive(false);
            Wire(panel.AddComponent(type));
            // The prefab path is UIManager.UIPrefabPath followed by the enum value's name, e.g.
            // UIPrefabPath + "WinUI" if that value exists.
            Resources.RegisterPrefab(UIManager.UIPrefabPath + ui, panel);
        }
    }
}
