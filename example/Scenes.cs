// The two scenes, built in code as the Unity editor would hold them: the real scripts with only the
// objects and Inspector values they reference. Sprites and clips are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using AdsManagerManual;
using DialogueManagerManual;
using lansaLor;

/// <summary>
/// Scene builders run from Engine.LoadNow, which destroys the previous scene's root objects that
/// are not kept, calls the builder, and only after it returns calls Enable on each behaviour of the
/// new objects. Enable runs Awake and OnEnable only for behaviours whose object is active in the
/// hierarchy.
/// </summary>
public static class Scenes
{
    /// <summary>LevelMeta's weapon slots, in PlayerWeapons.weaponOrder order.</summary>
    static readonly string[] WeaponSlots = { "!Unarmed", "Knife", "M1911", "Shotgun", "MP5", "AK47", "M4Rifle", "SniperRifle", "Bow", "Katana", "FragGrenade", "FragGrenade2", "FragGrenade3", "Shield", "FlashLight" };

    /// <summary>
    /// Must run before any scene is requested, because Engine.LoadNow looks the name up with
    /// scenes[name], which throws for a name that was never registered.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("CounterGameplay", CounterGameplay);
    }

    /// <summary>
    /// With no parent the object is a scene root, so the next scene load destroys it unless it is
    /// kept. An object made inactive here also hides its children, since they are only active in
    /// the hierarchy when every parent is.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own new GameObject, named after the role it plays in the scene.
    /// </summary>
    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// The listener is attached at creation. Pass active false for buttons that must start hidden,
    /// such as the initial panel's close button or the ammo video button.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// Builds an inactive panel with an active child named name + "Box". The child stays hidden
    /// until the panel itself is shown. The child's RectTransform is handed back for the panel
    /// scripts' myBox. For example, Panel("PausePanel") gives an inactive "PausePanel" that holds
    /// "PausePanelBox".
    /// </summary>
    static GameObject Panel(string name, GameObject parent, out RectTransform box)
    {
        GameObject panel = Obj(name, parent, false);
        box = Obj(name + "Box", panel).GetComponent<RectTransform>();
        return panel;
    }

    /// <summary>
    /// Built in both scenes. The three levels line up by index with the cases in Level(index): 0 is
    /// the head-shot level, 1 is the knife task list and 2 is the MP5 and grenade level. Each
    /// level's target of 2 matches the two enemies spawned in CounterGameplay.
    /// </summary>
    static void Common(GameObject canvas)
    {
        Obj("GameData").AddComponent<GameData>().Missions = new[]
        {
            new Mission
            {
                name = "Desert Strike",
                description = "Clear the compound.",
                Levels = new[]
                {
                    new Level { objective = "Kill both terrorists, one with a head shot.", reward = 100, target = 2 },
                    new Level { objective = "Find the knife, then kill two terrorists.", reward = 150, target = 2 },
                    new Level { objective = "Kill one with the MP5, one with a grenade.", reward = 200, target = 2 },
                },
            },
        };
        // AdsManager.Awake keeps only the first instance and destroys any later one. Building it
        // in every scene therefore leaves a single manager whenever the first one survives the
        // load.
        Obj("AdsManager").AddComponent<AdsManager>();

        DialogueManager dialogue = Add<DialogueManager>("DialogueManager", canvas);
        dialogue.loadingPanel = Obj("LoadingPanel", dialogue.gameObject, false);
        Txt("LoadingText", dialogue.loadingPanel, "Loading...");
        // The box is also kept in a local, so the two button lambdas below can hide it without
        // going through dialogue.
        GameObject box = dialogue.dialogueBox = Obj("DialogueBox", dialogue.gameObject, false);
        dialogue.titleTxt = Txt("DialogueTitle", box);
        dialogue.messageTxt = Txt("DialogueMessage", box);
        // The OK and Accept buttons get the same listener, which only hides the box. No other
        // action is attached to them here.
        dialogue.okTxt = Txt("DialogueOkText", Btn("DialogueOk", box, () => box.SetActive(false)).gameObject);
        dialogue.acceptTxt = Txt("DialogueAcceptText", Btn("DialogueAccept", box, () => box.SetActive(false)).gameObject);
    }

    /// <summary>
    /// The order of Menues fixes the indices read on the next two lines. Each CanvasGroup object is
    /// named with the string that the buttons later pass to ui.OpenMenu.
    /// </summary>
    static void MainMenu()
    {
        GameObject canvas = Obj("Canvas");
        Common(canvas);
        UIManager ui = Add<UIManager>("UIManager", canvas);
        ui.canvasObjRef = canvas;
        ui.typingSpeed = 0.02f;
        ui.MusicSounds = Add<AudioSource>("Music", canvas);
        ui.Menues = new[] { "MainMenu", "Settings", "ExitMenu", "LevelSelection", "Store" }.Select(n => Add<CanvasGroup>(n, canvas)).ToArray();
        GameObject main = ui.Menues[0].gameObject, settings = ui.Menues[1].gameObject, exit = ui.Menues[2].gameObject;
        GameObject levels = ui.Menues[3].gameObject, store = ui.Menues[4].gameObject;

        // Start leads to the Store first. Level selection is reached only from the Store's
        // LevelsBtn.
        Btn("StartBtn", main, () => ui.OpenMenu("Store"));
        Btn("SettingsBtn", main, () => ui.OpenMenu("Settings"));
        Btn("ExitBtn", main, ui.Back);
        // From C# 5 on, a foreach variable is fresh on each pass, so each lambda keeps its own
        // link name.
        foreach (string link in new[] { "MoreGames", "Rateus", "Privacy", "Share" })
            Btn(link + "Btn", main, () => ui.OnButtonClick(link));

        // isOn is set before the listener is added, so this initial value does not call
        // toggleMusic.
        ui.gameMusicToggle = Add<Toggle>("MusicToggle", settings);
        ui.gameMusicToggle.isOn = true;
        ui.gameMusicToggle.onValueChanged.AddListener(ui.toggleMusic);
        Btn("SettingsBackBtn", settings, ui.Back);
        Btn("QuitYesBtn", exit, ui.quitApplication);
        Btn("QuitNoBtn", exit, ui.Back);

        StoreUIManager shop = store.AddComponent<StoreUIManager>();
        // OpenSubmenu activates only the submenu whose object name matches its argument. Here
        // "Categories" starts active and "Guns" starts hidden, which agrees with the default
        // currentSubmenu of "Categories".
        shop.Submenus = new[] { Obj("Categories", store), Obj("Guns", store, false) };
        Btn("GunsBtn", shop.Submenus[0], () => shop.OpenSubmenu("Guns"));
        Txt("GunsTitle", shop.Submenus[1], "Guns");
        shop.CashTxt = Txt("CashText", store);
        VideoTasks video = store.AddComponent<VideoTasks>();
        video.watchVideoObj = Obj("WatchVideo", store);
        video.watchBtn = Btn("WatchVideoBtn", video.watchVideoObj, video.WatchVideo);
        video.InfoText = Txt("VideoInfo", video.watchVideoObj);
        video.rewardText = Txt("VideoReward", video.watchVideoObj);
        Btn("StoreBackBtn", store, ui.Back);
        Btn("LevelsBtn", store, () => ui.OpenMenu("LevelSelection"));

        ui.MissionTitleTxt = Txt("MissionTitle", levels);
        ui.MissionDescriptionTxt = Txt("MissionDescription", levels);
        ui.DescriptionTxt = Txt("LevelDescription", levels);
        ui.LevelTxt = Txt("LevelNumber", levels);
        ui.RewardTxt = Txt("LevelReward", levels);
        ui.LevelParent = Obj("LevelParent", levels);
        // The for variable is shared by every lambda, so it is copied into level first. Without
        // the copy, each button would pass 3 once the loop ends. With it, "Level1" selects 0,
        // "Level2" selects 1 and "Level3" selects 2.
        for (int i = 0; i < 3; i++)
        {
            int level = i;
            Btn("Level" + (i + 1), ui.LevelParent, () => ui.SelectLevel(level)).gameObject.AddComponent<Image>();
        }
        Obj("MoreLevelsSoon", ui.LevelParent);
        // Starts hidden. Its PlayBtn is the only path from here to ui.PlayGame.
        ui.GameStartPanel = Obj("GameStartPanel", levels, false);
        Btn("PlayBtn", ui.GameStartPanel, ui.PlayGame);
        Btn("LevelBackBtn", levels, ui.Back);
    }

    static void CounterGameplay()
    {
        GameObject canvas = Obj("Canvas");
        Common(canvas);
        // The prefab templates sit under an inactive root. Engine.Enable skips objects that are
        // not active in the hierarchy, so the templates' scripts never wake. Only clones made from
        // them do.
        GameObject prefabs = Obj("Prefabs", null, false);
        Obj("GameManager").AddComponent<GameManager>();
        GameController controller = Obj("GameController").AddComponent<GameController>();

        GameObject player = Obj("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, -5);
        controller.player = player.AddComponent<FPSPlayer>();
        player.AddComponent<SphereCollider>().radius = 1f;
        PlayerWeapons weapons = player.AddComponent<PlayerWeapons>();
        // One child object per slot, in WeaponSlots order, so weaponOrder[i] is the slot named
        // WeaponSlots[i].
        weapons.weaponOrder = WeaponSlots.Select(n => Obj(n, player)).ToArray();
        foreach (GameObject slot in weapons.weaponOrder)
        {
            WeaponBehavior weapon = slot.AddComponent<WeaponBehavior>();
            weapon.maxAmmo = 60;
            // Only the unarmed slot and the knife start owned. The stub's SelectWeapon ignores a
            // slot whose haveWeapon is false.
            weapon.haveWeapon = slot.name == "!Unarmed" || slot.name == "Knife";
        }
        // Index 10 is "FragGrenade". It is marked owned with 2 grenades, while the other two
        // grenade slots stay unowned.
        weapons.GrenadeWeaponBehaviorComponent = weapons.weaponOrder[10].GetComponent<WeaponBehavior>();
        weapons.GrenadeWeaponBehaviorComponent.haveWeapon = true;
        weapons.GrenadeWeaponBehaviorComponent.ammo = 2;
        player.AddComponent<SmoothMouseLook>();
        GameObject camera = Obj("Camera", player);
        // The slow-motion camera drives the RealisticBulletEffect on the same object.
        camera.AddComponent<SlomoCamera>().effect = camera.AddComponent<RealisticBulletEffect>();
        Obj("OffScreenIndicator").AddComponent<Ralnetia.OffScreenIndicator>();

        GameplayController gameplay = controller.gameplayController = Add<GameplayController>("GameplayController", canvas);
        // The same Image is given to UiController at hudsetup below, so both controllers write to
        // one health bar.
        gameplay.PlayerHealthBar = Add<Image>("HealthBar", canvas);
        RectTransform box;
        gameplay._levelObjectivePanel = Panel("ObjectivePanel", canvas, out box);
        LevelObjective objective = gameplay._levelObjectivePanel.AddComponent<LevelObjective>();
        objective.myBox = box;
        objective._objectiveTxt = Txt("ObjectiveText", box.gameObject);
        objective._rewardTxt = Txt("ObjectiveReward", box.gameObject);
        // No listener is attached here. The button is only handed to LevelObjective as CloseBtn.
        objective.CloseBtn = Add<Button>("ObjectiveCloseBtn", box.gameObject);

        gameplay._levelComplete = Panel("CompletePanel", canvas, out box);
        LevelComplete complete = gameplay._levelComplete.AddComponent<LevelComplete>();
        complete.myBox = box;
        complete.CashReward = Txt("CompleteReward", box.gameObject);
        Btn("CompleteHomeBtn", box.gameObject, gameplay.OnHomePressed);
        Btn("CompleteReplayBtn", box.gameObject, gameplay.OnReplayPressed);
        // Only the complete panel has a Continue button. The failed panel offers just Home and
        // Replay.
        Btn("ContinueBtn", box.gameObject, gameplay.OnContinueePressed);

        gameplay._levelFailed = Panel("FailedPanel", canvas, out box);
        LevelFailed failed = gameplay._levelFailed.AddComponent<LevelFailed>();
        failed.myBox = box;
        failed.CashReward = Txt("FailedReward", box.gameObject);
        Btn("FailedHomeBtn", box.gameObject, gameplay.OnHomePressed);
        Btn("FailedReplayBtn", box.gameObject, gameplay.OnReplayPressed);

        gameplay._levelPaused = Panel("PausePanel", canvas, out box);
        LevelPause pause = gameplay._levelPaused.AddComponent<LevelPause>();
        pause.myBox = box;
        pause.SenSlider = Add<Slider>("SensSlider", box.gameObject);
        pause.senTxt = Txt("SensText", box.gameObject);
        // Resume and the HUD's pause button share GamePause, so one method both opens and closes
        // the pause panel.
        Btn("ResumeBtn", box.gameObject, gameplay.GamePause);
        Btn("PauseBtn", canvas, gameplay.GamePause);

        UiController hud = controller.uiController = Add<UiController>("UiController", canvas);
        hud.playerHealthBar = gameplay.PlayerHealthBar;
        hud.gameUpPanel = Obj("LevelUpPanel", hud.gameObject, false);
        UiAnimationHandler slide = Add<UiAnimationHandler>("LevelUpBanner", hud.gameUpPanel);
        // Start position for the banner's slide, 300 units below its resting place.
        slide.startPosition = new Vector3(0, -300, 0);
        Txt("LevelUpText", slide.gameObject, "Level Up!");
        Add<UiAnimationHandler>("LevelUpStar", hud.gameUpPanel).isScaleObj = true;
        hud.initialPanel = Obj("InitialPanel", hud.gameObject, false);
        InitialPanelUiHandler initial = hud.initialPanel.AddComponent<InitialPanelUiHandler>();
        initial.levelDescription = Txt("InitialDescription", hud.initialPanel);
        initial.closeBtn = Btn("InitialCloseBtn", hud.initialPanel, initial.ClosePanel, false).gameObject;
        hud.levelTaskPanel = Obj("ConditionsPanel", hud.gameObject, false);
        Txt("ConditionsText", hud.levelTaskPanel, "Meet every goal");
        hud.leveltaskByTaskPanel = Obj("TaskPanel", hud.gameObject, false);
        hud.taskByTaskPanelText = Txt("TaskText", hud.leveltaskByTaskPanel);
        hud.headShotParent = Obj("HeadShotParent", hud.gameObject);
        // Popup templates are built under the inactive prefabs root, so they are templates rather
        // than live items.
        hud.headShotObj = Popup("HeadShotPopup", prefabs, true);
        Btn("TestingBtn", hud.gameObject, hud.Testing);

        GunDataManager guns = controller.gunDataManager = Add<GunDataManager>("GunDataManager", canvas);
        guns.GunImage = Add<Image>("GunIcon", guns.gameObject);
        guns.GunBullets = Txt("AmmoText", guns.gameObject);
        guns.GrenadeBtnObj = Obj("GrenadeBtn", guns.gameObject, false);
        guns.grenadesTxt = Txt("GrenadeText", guns.GrenadeBtnObj);
        // Built from WeaponSlots, so GunIcons[4] is "MP5Icon" and matches weaponOrder[4].
        guns.GunIcons = WeaponSlots.Select(n => new Sprite { name = n + "Icon" }).ToArray();
        guns.VideoBtn = Btn("AmmoVideoBtn", guns.gameObject, guns.WatchVideo, false).gameObject;
        Txt("AmmoVideoText", guns.VideoBtn, "Watch a video for bullets");
        guns.OnScreenAlert = Popup("AlertPopup", prefabs, false);

        GameObject bullet = Obj("BulletEffect", prefabs);
        // Each bullet effect clone gets a 0.5 second lifetime from destroyedTimer.
        bullet.AddComponent<destroyedTimer>()._timeToDestroy = 0.5f;
        GameObject body = Obj("DeadBody", prefabs);
        body.AddComponent<AudioSource>();
        body.AddComponent<TerroristDead>().DeadSounds = new[] { new AudioClip { name = "DeathScream" } };
        // Spine and Head each get their own Rigidbody under the dead-body template.
        Obj("Spine", body).AddComponent<Rigidbody>();
        Obj("Head", body).AddComponent<Rigidbody>();
        // Enemy1 starts as a walker and follows once alerted. Enemy2 starts idle and takes to its
        // waypoints.
        Enemy("Enemy1", new Vector3(0, 0, 15), TerroristAI.StartBehave.WALKER, TerroristAI.AlertBehave.FOLLOWER, bullet, body, new Vector3(6, 0, 15));
        Enemy("Enemy2", new Vector3(8, 0, 8), TerroristAI.StartBehave.IDLE, TerroristAI.AlertBehave.WAYPOINTS, bullet, body, new Vector3(8, 0, 3));

        // A missing "SelectedLevel" key reads as 0 in this PlayerPrefs. Any value other than 0 or
        // 1 falls to the last branch of Level, so 5 builds the MP5 level.
        controller.levelMeta = Level(PlayerPrefs.GetInt("SelectedLevel"));
    }

    /// <summary>
    /// Each popup shows its message in a child Text. The two colors are there for isRandomColor to
    /// pick from.
    /// </summary>
    static GameObject Popup(string name, GameObject parent, bool randomColor)
    {
        OnScreenItem item = Add<OnScreenItem>(name, parent);
        item.Msg = Txt(name + "Text", item.gameObject);
        item.isRandomColor = randomColor;
        item.colors = new[] { Color.red, Color.yellow };
        return item.gameObject;
    }

    /// <summary>
    /// Each enemy is its own scene root with a collider, NavMeshAgent, Animator and AudioSource.
    /// Model, gun and muzzle are built as children of it.
    /// </summary>
    static void Enemy(string name, Vector3 position, TerroristAI.StartBehave start, TerroristAI.AlertBehave alert, GameObject bullet, GameObject body, Vector3 secondWaypoint)
    {
        TerroristAI enemy = Add<TerroristAI>(name, null);
        enemy.transform.position = position;
        enemy.gameObject.AddComponent<SphereCollider>().radius = 0.6f;
        enemy.agent = enemy.gameObject.AddComponent<NavMeshAgent>();
        enemy.animator = enemy.gameObject.AddComponent<Animator>();
        enemy.gameObject.AddComponent<AudioSource>();
        enemy._StartBehave = start;
        enemy._AlertBehave = alert;
        enemy.StayTime = 2f;
        enemy.model = Obj(name + "Model", enemy.gameObject);
        enemy.gunModel = Obj(name + "Gun", enemy.model);
        enemy.muzzle = Obj(name + "Muzzle", enemy.model);
        // The muzzle sits 0.5 units above the model's origin, relative to the model.
        enemy.muzzle.transform.localPosition = new Vector3(0, 0.5f, 0);
        enemy.BulletEffect = bullet;
        enemy.DeadBody = body;
        enemy.FireSound = new AudioClip { name = "Shot" };
        enemy.AlertDialogues = new[] { new AudioClip { name = "Alert" } };
        // The waypoint holder is a separate root rather than a child of the enemy, so moving the
        // enemy leaves the waypoints in place.
        enemy.wayPoints = Obj(name + "Waypoints").transform;
        // The route runs from the spawn point to secondWaypoint. For Enemy1 that is (0,0,15) and
        // then (6,0,15).
        Obj(name + "Waypoint1", enemy.wayPoints.gameObject).transform.position = position;
        Obj(name + "Waypoint2", enemy.wayPoints.gameObject).transform.position = secondWaypoint;
    }

    /// <summary>
    /// totalEnemies is 2 in every case, matching the two enemies built in CounterGameplay. Index 0
    /// and any index other than 1 set the kill conditions. Index 1 switches the level type to task
    /// by task instead.
    /// </summary>
    static LevelMeta Level(int index)
    {
        LevelMeta meta = Add<LevelMeta>("Level" + index, null);
        meta.startingPosition = Obj("StartPoint", meta.gameObject);
        meta.totalEnemies = 2;
        if (index == 0)
        {
            meta.totalGuns = LevelMeta.TotalGuns.M1911;
            meta.isHeadShotKill = true;
            meta.headShotEnemiesCount = 1;
        }
        else if (index == 1)
        {
            meta.levelType = LevelMeta.LevelType.LevelTaskByTask;
            // The knife pickup starts hidden. The first task lists it under objectsToEnable, so it
            // appears when that task begins, and under objectsToDisable, so it disappears once the
            // task is done.
            GameObject knife = Obj("KnifePickup", meta.gameObject, false);
            knife.AddComponent<TaskHandler>().taskType = LevelMeta.TypeOfTask.FindAKnife;
            Txt("KnifePickupLabel", knife, "Knife");
            GameObject barrier = Obj("Barrier", meta.gameObject);
            Txt("BarrierLabel", barrier, "Barrier");
            // The second task is incremental and needs 2 kills. Completing it disables the
            // barrier, and completing the last task wins the level.
            meta.levelTaskByTask = new System.Collections.Generic.List<LevelMeta.LevelTaskByTask>
            {
                new LevelMeta.LevelTaskByTask { taskNumber = "Find the knife", objectsToEnable = knife, taskType = LevelMeta.TypeOfTask.FindAKnife, objectsToDisable = knife },
                new LevelMeta.LevelTaskByTask { taskNumber = "Kill the terrorists", taskType = LevelMeta.TypeOfTask.KillEnemies, isIncremental = true, taskAmount = 2, objectsToDisable = barrier },
            };
        }
        else
        {
            meta.totalGuns = LevelMeta.TotalGuns.Mp5;
            meta.isSpecificGunKill = true;
            meta.specificGunName = LevelMeta.SpecificGunName.Mp5;
            meta.specificGunKillCount = 1;
            meta.isGrenadeKill = true;
            meta.grenadeKillCount = 1;
            meta.isPointToPointMove = true;
            // A single move point at (0,0,8), paired with the single entry 1 in
            // moveAfterKillOnPoints.
            meta.points = new[] { Obj("MovePoint1", meta.gameObject) };
            meta.points[0].transform.position = new Vector3(0, 0, 8);
            meta.moveAfterKillOnPoints = new[] { 1 };
        }
        return meta;
    }
}
