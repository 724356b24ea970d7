// The Unity player's part: builds the prefabs and the scene GameScene with their inspector values,
// and wires the buttons to the scripts' methods as the editor would.
using System;
using System.Reflection;
using DG.Tweening;
using Spine.Unity;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VelviBex;
using VelviBex.UI;
using Object = UnityEngine.Object;

/// <summary>
/// register builds the prefabs once and hands build to StandInPlayer.RegisterScene under the name
/// GameScene; the prefabs are registered under their object names, and s_TaskTables is shared by
/// every TaskPanel that taskPanel makes.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Also serves as the ran-once flag: register returns early while this holder exists, so a
    /// second call adds no duplicate prefabs.
    /// </summary>
    static Transform s_Prefabs;
    /// <summary>
    /// Filled before any taskPanel call, because taskPanel copies this array reference into each
    /// TaskPanel, so the prefab and the scene's panel share the same two tables.
    /// </summary>
    static CustomTaskData[] s_TaskTables;

    /// <summary>Registers the prefabs, under an inactive holder so they never wake, and the scene.</summary>
    public static void register()
    {
        if (s_Prefabs) return;
        var holder = new GameObject("Prefabs");
        // Deactivated before anything is parented under it, and kept across scene loads by
        // DontDestroyOnLoad, so the LoadScene at start leaves the prefabs in place.
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        s_Prefabs = holder.transform;
        // Two tables: the first has 4 items with targets 1 to 4 and gold rewards 20, 40, 60, 80;
        // the second has 7 items with rewards 10, 20, up to 70.
        s_TaskTables = new[]
        {
            taskTable("通过{0}关", 4, 20),
            taskTable("第{0}天", 7, 10)
        };
        prefab(resultPanel());
        prefab(taskPanel(s_Prefabs));
        prefab(skinPanel());
        prefab(tip());
        prefab(make("gold", s_Prefabs));
        prefab(colliderGold());
        prefab(colliderPeople());
        prefab(diamondText());
        StandInPlayer.RegisterScene("GameScene", build);
    }

    /// <summary>
    /// The asset is registered under the object's name, so each name passed to make for a prefab
    /// root is also its asset name.
    /// </summary>
    static void prefab(GameObject go) => StandInPlayer.RegisterAsset(go.name, go);

    /// <summary>An object under parent; components are added once it is parented, so a prefab never wakes.</summary>
    static GameObject make(string name, Transform parent, params Type[] types)
    {
        // Every object gets a RectTransform, world objects such as the ball included.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    static T make<T>(string name, Transform parent, params Type[] types) where T : Component
    {
        var go = make(name, parent, types);
        // GetComponent comes first for components the object already has: make<RectTransform>
        // finds the RectTransform created with the object instead of adding a second one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A private [SerializeField], as the inspector sets it.</summary>
    static void set(object target, string field, object value)
    {
        // GetType().GetField finds only fields of the object's own type and non-private inherited
        // ones, not private fields of a base class; a misspelled name gives null, and SetValue
        // then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static Button button(string name, Transform parent, UnityAction onClick = null)
    {
        var b = make<Button>(name, parent);
        // Stored as a persistent listener, the way the inspector stores it; buttons made without
        // onClick, such as the panels' close buttons, get no listener here.
        if (onClick != null) UnityEventTools.AddPersistentListener(b.onClick, onClick);
        return b;
    }

    static SpineRole role(string name, Transform parent)
    {
        var r = make<SpineRole>(name, parent, typeof(SkeletonAnimation));
        r.skeletonAnimation = r.GetComponent<SkeletonAnimation>();
        return r;
    }

    static CustomTaskData taskTable(string itemName, int count, int reward)
    {
        var table = ScriptableObject.CreateInstance<CustomTaskData>();
        table.taskName = itemName;
        table.taskItemsData = new TaskItemData[count];
        for (int i = 0; i < count; i++)
        {
            table.taskItemsData[i] = new TaskItemData
            {
                itemName = itemName,
                targetValue = i + 1,
                rewardType = MenuGlobal.GainRewardType.GRT_Gold,
                rewardNum = reward * (i + 1)
            };
        }
        return table;
    }

    static GameObject resultPanel()
    {
        var panel = make<ResultPanel>("ResultPanel", s_Prefabs, typeof(CanvasGroup));
        panel.againBtn = button("again", panel.transform, panel.againCallback);
        panel.nextBtn = button("next", panel.transform, panel.nextStageCallback);
        return panel.gameObject;
    }

    /// <summary>Two pages, each a ScrollRect whose content starts with one row.</summary>
    static GameObject taskPanel(Transform parent)
    {
        // Called twice, once for the prefab under s_Prefabs and once in build under pannelLayer,
        // so there are two separate panels built by the same code.
        var panel = make<TaskPanel>("TaskPanel", parent, typeof(CanvasGroup));
        panel.closeButton = button("close", panel.transform);
        panel.pageContextTopPadding = 40;
        panel.tasksDataArr = s_TaskTables;
        // The pages come in the same order as s_TaskTables: levelPage first, signPage second.
        panel.pagesContext = new[] { page("levelPage", "levelGain", panel.transform), page("signPage", "signGain", panel.transform) };
        return panel.gameObject;
    }

    static ScrollRect page(string name, string gainName, Transform parent)
    {
        var scroll = make<ScrollRect>(name, parent);
        scroll.content = make<RectTransform>("content", scroll.transform);
        // Each page holds one template row, 600 by 100, whose finish flag and gain button start
        // inactive.
        var row = make<Model_TaskItem>("row", scroll.content);
        ((RectTransform)row.transform).sizeDelta = new Vector2(600, 100);
        row.mTitleText = make<Text>("title", row.transform);
        row.mFinishFlag = make("finish", row.transform);
        row.mFinishFlag.SetActive(false);
        row.mRewardObject = make("reward", row.transform);
        row.mRewardIcon = make<Image>("icon", row.mRewardObject.transform);
        row.mRewardNumText = make<Text>("num", make("count", row.mRewardObject.transform).transform);
        row.gainBtn = button(gainName, row.mRewardObject.transform);
        row.gainBtn.gameObject.SetActive(false);
        return scroll;
    }

    static GameObject skinPanel()
    {
        var panel = make<SkinPanel>("SkinPanel", s_Prefabs, typeof(CanvasGroup));
        panel.closeButton = button("close", panel.transform);
        return panel.gameObject;
    }

    static GameObject tip()
    {
        var tip = make<UI_TIP>("UI_TIP", s_Prefabs, typeof(CanvasGroup));
        // The text child is assigned to no field; icon is filled through set, by reflection.
        make<Text>("text", tip.transform);
        set(tip, "icon", make<Image>("icon", tip.transform));
        return tip.gameObject;
    }

    static GameObject colliderGold()
    {
        var gold = make<Model_ColliderGold>("colliderGold", s_Prefabs, typeof(Collider2D));
        // A trigger, so Commands.hit on colliderGold sends OnTriggerEnter2D rather than
        // OnCollisionEnter2D; the same holds for colliderPeople and recoverLine.
        gold.GetComponent<Collider2D>().isTrigger = true;
        gold.m_Type = Model_ColliderElePart.MCE_Type.MCET_Gold;
        return gold.gameObject;
    }

    static GameObject colliderPeople()
    {
        var people = make<Model_ColliderPeople>("colliderPeople", s_Prefabs, typeof(Collider2D), typeof(SpriteMask));
        people.GetComponent<Collider2D>().isTrigger = true;
        people.m_Type = Model_ColliderElePart.MCE_Type.MCET_People;
        people.m_RoleAni = role("role", people.transform);
        people.walkSpine = role("walk", people.transform);
        // Only the role animation starts visible; the walk animation object starts inactive.
        people.walkSpine.gameObject.SetActive(false);
        return people.gameObject;
    }

    static GameObject diamondText()
    {
        var text = make<Text>("diamondText", s_Prefabs, typeof(CanvasGroup));
        text.text = "+1";
        return text.gameObject;
    }

    /// <summary>GameScene: every object the scripts name, with its inspector values.</summary>
    static void build()
    {
        // At z = -10 the camera sits in front of the world objects, which all stay at z = 0.
        var camera = make<Camera>("Main Camera", null, typeof(CameraAuto));
        camera.transform.localPosition = new Vector3(0, 0, -10);

        var canvas = make("Canvas", null).transform;
        var ui = make<UIManger>("UIManger", canvas);
        ui.pannelLayer = make<RectTransform>("pannelLayer", canvas);
        ui.tipLayer = make<RectTransform>("tipLayer", canvas);
        // Holds the transform of the GameObject that Resources.Load returns, not of a copy placed
        // under the canvas.
        ui.diamondText = (RectTransform)Resources.Load<GameObject>("diamondText").transform;
        var cover = make<Image>("cover", ui.pannelLayer);
        // The cover starts fully transparent and inactive, and PanelManger receives it through its
        // m_CoverImage field.
        cover.color = new Color(0, 0, 0, 0);
        cover.gameObject.SetActive(false);
        set(make<PanelManger>("PanelManger", canvas), "m_CoverImage", cover);

        var menu = make<MenuManger>("menu", canvas);
        button("start", menu.transform, menu.StartGame);
        menuButton<Model_TaskBtn>("task", menu.transform);
        menuButton<Model_SkinBtn>("skin", menu.transform);
        menuButton<Model_PropBtn>("prop", menu.transform);
        menuButton<Model_SpecialStage>("special", menu.transform);
        button("set", menu.transform, menu.setCallback);
        var goldShow = make<Model_GoldShowMenu>("goldShow", menu.transform);
        goldShow.mNumText = make<Text>("goldNum", goldShow.transform);

        // Game sits at the root, but its home and refresh buttons live under the canvas in
        // GameMenuBtnGroup, which starts hidden.
        var game = make<Game>("Game", null);
        game.GameMenuBtnGroup = make("GameMenuBtnGroup", canvas);
        button("home", game.GameMenuBtnGroup.transform, game.home);
        button("refresh", game.GameMenuBtnGroup.transform, game.refresh);
        game.GameMenuBtnGroup.SetActive(false);
        game.stageNum = make<Text>("stageNum", canvas);
        taskPanel(ui.pannelLayer);

        make<ValueManager>("ValueManager", null);
        make<SDKManager>("SDKManager", null);
        game.m_Camera = camera;
        game.createEleGroup = make("createEleGroup", null);
        game.containerLayer = make("containerLayer", null);
        game.editorLayer = make("editorLayer", null, typeof(StageDataEditorMono));
        // Named "ball" because Commands.hit finds the ball among the Collider2D objects by exactly
        // this name.
        game.m_Ball = make<Model_Ball>("ball", null, typeof(Rigidbody2D), typeof(Collider2D));
        game.m_Ball.m_RoleAni = role("ballRole", game.m_Ball.transform);
        game.m_Ball.transform.localPosition = new Vector3(0, -3, 0);
        game.m_ContralBoard = make<Model_ContralBoard>("board", null, typeof(Collider2D));
        game.m_ContralBoard.m_RoleAni = role("boardRole", game.m_ContralBoard.transform);
        // Vertical layout: the board at -3.6 is just below the ball at -3, the recover line
        // trigger is at -5, the top board at +5, and the bird at (3, 3.5).
        game.m_ContralBoard.transform.localPosition = new Vector3(0, -3.6f, 0);
        game.m_RecoverLine = make("recoverLine", null, typeof(Collider2D), typeof(Model_RecoverLine));
        game.m_RecoverLine.GetComponent<Collider2D>().isTrigger = true;
        game.m_RecoverLine.transform.localPosition = new Vector3(0, -5, 0);
        game.topColliderBoard = make("topColliderBoard", null, typeof(Collider2D));
        game.topColliderBoard.transform.localPosition = new Vector3(0, 5, 0);
        var bird = make<Model_Bird>("bird", null);
        bird.m_RoleAni = role("birdRole", bird.transform);
        bird.transform.localPosition = new Vector3(3, 3.5f, 0);
    }

    /// <summary>A menu button: its onClick calls clickCallback; its notice starts hidden.</summary>
    static void menuButton<T>(string name, Transform parent) where T : Model_MenubBtn
    {
        // T must derive from Model_MenubBtn, which supplies clickCallback and m_NewNotice; the
        // Button is added beside T on the same object, so GetComponent finds it.
        var btn = make<T>(name, parent, typeof(Button));
        UnityEventTools.AddPersistentListener(btn.GetComponent<Button>().onClick, btn.clickCallback);
        btn.m_NewNotice = make("notice", btn.transform);
        btn.m_NewNotice.SetActive(false);
    }
}
