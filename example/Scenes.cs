/*
 * Builds each scene's contents in code. Register pairs the three scene names with build indexes 0
 * to 2 and with their builders. BuildGame and BuildMenu both start from BuildCommon, which creates
 * the camera, sounds, managers, an inactive prefab holder, the shop stock and the canvas with its
 * popups and buttons. Each then adds its own aviaries, or a display tank and level buttons. Obj,
 * Label, Picture and Btn create named objects under a parent, Field sets non-public fields by
 * reflection, and Blank makes placeholder assets named by index. The static prefabHolder is set in
 * BuildCommon and read again later in BuildGame.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>The host's part: builds in code what each scene holds (objects, inspector values,
/// prefabs under an inactive holder, blank art, buttons wired as a scene's onClick would be).</summary>
public static class Scenes
{
    /// <summary>
    /// These names are the keys passed to RegisterScene and LoadScene.
    /// </summary>
    public const string Loading = "Loading", Menu = "Menu", Game = "Game";
    /// <summary>
    /// Sizes the animal prefab array, the fish images and the shop items; BuildMenu's loop of five
    /// relies on the same count.
    /// </summary>
    public const int AnimalTypes = 5;
    /// <summary>
    /// Set by each BuildCommon call and read by BuildGame, so it always refers to the holder of the
    /// scene being built.
    /// </summary>
    static Transform prefabHolder;

    public static void Register()
    {
        // Loading gets build index 0, the loading screen that Host.Start loads first.
        EngineHost.RegisterScene(Loading, 0, BuildLoading);
        EngineHost.RegisterScene(Menu, 1, BuildMenu);
        EngineHost.RegisterScene(Game, 2, BuildGame);
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child keeps its local position instead of being
        // moved to keep its world position.
        if (parent != null) go.transform.SetParent(parent, false);
        // Objects created inactive, or under an inactive parent, are not active in the hierarchy,
        // so Look lists none of them and GameObject.Find cannot reach them.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    static Button Btn(string name, Transform parent, UnityAction action)
    {
        var b = Obj(name, parent).AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    /// <summary>An inspector value of a private serialized field.</summary>
    static void Field(object target, string name, object value)
    {
        // GetField searches public and non-public instance fields; a misspelt name makes it return
        // null and SetValue then throws a NullReferenceException.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static T[] Blank<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        var art = new T[count];
        // Names run from 0, so Blank<Sprite>("Face", 4) yields Face0 to Face3.
        for (int i = 0; i < count; i++) art[i] = new T { name = name + i };
        return art;
    }

    /// <summary>What both the Game and the Menu scene hold: managers, sounds, prefabs and the GUI.</summary>
    static GameManager BuildCommon()
    {
        var camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 5, -15);
        camera.AddComponent<Camera>();
        var listener = camera.AddComponent<AudioListener>();
        var pivot = Obj("CameraPivot");
        // CameraMove orbits the pivot; the same CameraMove is handed to ValterController below.
        camera.AddComponent<CameraMove>().targetCamera = pivot.transform;

        foreach (var sound in new[] { "Feed", "Dead", "WowEffect", "InShop", "Game" })
            Obj(sound).AddComponent<AudioSource>();
        // The music source is the sound object named "Game"; the music off and on buttons below
        // refer to the same name.
        GameObject.Find("Game").GetComponent<AudioSource>().Play();

        var managers = Obj("Managers");
        var gm = managers.AddComponent<GameManager>();
        managers.AddComponent<ExperienceLevel>().progressStep = 100;
        managers.AddComponent<CloudLoadedParam>();
        var shop = managers.AddComponent<ShopController>();
        managers.AddComponent<ValterController>().cameraMove = camera.GetComponent<CameraMove>();
        // Two save slots, one for each aviary BuildGame creates; SaveManager.Awake pads the save
        // data to this count.
        managers.AddComponent<SaveManager>().campainCount = 2;
        var prefabs = managers.AddComponent<PrefabManagger>();

        // Every prefab sits under this inactive holder, which keeps the templates out of Look's
        // listings.
        var holder = prefabHolder = Obj("Prefabs", null, false).transform;
        prefabs.worm = Obj("Worm", holder);
        // Worm and Meat both carry a Worm component, so Look counts either one as food.
        prefabs.worm.AddComponent<Worm>();
        prefabs.meat = Obj("Meat", holder);
        prefabs.meat.AddComponent<Worm>();
        prefabs.adultParticle = Obj("AdultParticle", holder);
        prefabs.adultParticleSmall = Obj("AdultParticleSmall", holder);
        prefabs.loveParticle = Obj("LoveParticle", holder);
        prefabs.mud = Obj("Mud", holder);
        // Mud's non-public life field gets 1 through reflection.
        Field(prefabs.mud.AddComponent<Mud>(), "life", 1f);
        prefabs.mannequin = Obj("MannequinCamera", holder);
        prefabs.mannequin.AddComponent<Camera>();
        prefabs.mannequin.transform.localPosition = new Vector3(2, 0.5f, -3);
        // The child named Target marks where the shop preview goes, as PrefabManagger's summary
        // states.
        Obj("Target", prefabs.mannequin.transform);

        // The index into this array is the animal type, matching typeInt and the shop item
        // numbers.
        shop.animalShop.Animals = new FishBot[AnimalTypes];
        for (int type = 0; type < AnimalTypes; type++)
            shop.animalShop.Animals[type] = AnimalPrefab(type, holder);
        shop.fishImages = Blank<Sprite>("AnimalImage", AnimalTypes);
        shop.decorShop.Decors = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            shop.decorShop.Decors[i] = Obj("Decor" + i, holder);
            var alga = shop.decorShop.Decors[i].AddComponent<Alga>();
            // For i = 0, 1, 2 the prices are 10, 15, 20 and addFunny is 5, 10, 15;
            // DecorShop.HappyByIndex reads addFunny.
            alga.price = 10 + 5 * i;
            alga.addFunny = 5 * (i + 1);
        }

        var ui = Obj("Canvas").transform;
        gm.cameraMain = camera.GetComponent<Camera>();
        gm.cameraAudioListener = listener;
        gm.money = new[] { Label("Money", ui) };
        gm.textLevel = Label("Level", ui);
        gm.barExp = Picture("LevelBar", ui);
        // No stars are shown, so both star arrays are empty.
        gm.starsEnabled = new GameObject[0];
        gm.starsDisabled = new GameObject[0];
        gm.popupLoading = Obj("PopupLoading", ui, false);
        Label("LoadingText", gm.popupLoading.transform, "Loading...");
        gm.popupTutor = Obj("PopupTutor", ui, false);
        Label("TutorText", gm.popupTutor.transform, "Feed your animals, keep the glass clean, let them breed.");
        Btn("ButtonTutorExit", gm.popupTutor.transform, gm.TutorExit);
        gm.popupTutorMask = Obj("PopupTutorMask", ui, false);
        gm.popupPause = Obj("PopupPause", ui, false);
        Btn("ButtonResume", gm.popupPause.transform, () => gm.ButtonPause(false));
        Btn("ButtonMainMenu", gm.popupPause.transform, gm.ButtonMainMenu);
        Btn("ButtonMusicOff", gm.popupPause.transform, () => gm.StopSoundPlay("Game"));
        Btn("ButtonMusicOn", gm.popupPause.transform, () => gm.SoundPlay("Game"));
        gm.popupLose = Obj("PopupLose", ui, false);
        Label("LoseText", gm.popupLose.transform, "No animal is left.");
        Btn("ButtonRestart", gm.popupLose.transform, () => gm.ButtonRestart(false));
        Btn("ButtonRestartToMenu", gm.popupLose.transform, () => gm.ButtonRestart(true));
        Btn("ButtonNextLevel", gm.popupLose.transform, gm.ButtonNextLevel);
        Btn("ButtonLoseMainMenu", gm.popupLose.transform, gm.ButtonMainMenu);
        Btn("ButtonPause", ui, () => gm.ButtonPause(true));
        Btn("ButtonTutor", ui, () => gm.ButtonTutor(true));
        Btn("ButtonOpenUrl", ui, () => gm.OpenGameURL("YOUR_GAME_URL"));

        var messages = Obj("Messages", ui).AddComponent<MessagesController>();
        messages.textMassage = Label("MessageText", messages.transform);
        messages.plateMassage = Picture("MessagePlate", messages.transform);
        // The message text and plate start hidden until MessagesController shows a message.
        messages.textMassage.gameObject.SetActive(false);
        messages.plateMassage.gameObject.SetActive(false);

        // BuildShop creates gm.popupShop, which ShowHide reads below, so this call has to come
        // first.
        BuildShop(gm, shop, ui);
        BuildFishInfo(gm, ui);
        BuildAquariumInfo(gm, ui, holder);

        var showHide = Obj("ShowHide").AddComponent<Menus.ShowHide>();
        showHide.menu = new[] { gm.popupShop, gm.popupPause };
        // Back closes the shop and the pause popup, whichever is open, or both when both are open.
        showHide.buttonOne = Btn("ButtonBack", ui, () =>
        {
            if (gm.popupShop.activeSelf) gm.ButtonShop(false);
            if (gm.popupPause.activeSelf) gm.ButtonPause(false);
        }).gameObject;
        showHide.buttonTwo = Label("Dim", ui).gameObject;
        return gm;
    }

    static FishBot AnimalPrefab(int type, Transform holder)
    {
        var go = Obj("Animal" + type, holder);
        var bot = go.AddComponent<FishBot>();
        var custom = go.AddComponent<AnimalCustomize>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        Obj("Body", go.transform).AddComponent<SkinnedMeshRenderer>();
        // Each sex gets two blank meshes through reflection, as both fields are non-public.
        Field(custom, "meshMatFamale", Blank<Mesh>("Female" + type + "_", 2));
        Field(custom, "meshMat", Blank<Mesh>("Male" + type + "_", 2));
        custom.meshSprites = Blank<Sprite>("Animal" + type + "_", 2);
        custom.babyIcons = Obj("BabyIcon", go.transform);
        bot.animalCustomize = custom;
        bot.typeInt = type;
        bot.name = "Animal" + type;
        // These are defaults; ShopController.AnimalShop.InitParamFish overwrites lifeTime and
        // speed from the sheet row for each new animal.
        bot.lifeTime = 100;
        bot.startSpeed = 1;
        return bot;
    }

    static void BuildShop(GameManager gm, ShopController shop, Transform ui)
    {
        gm.popupShop = Obj("PopupShop", ui, false);
        var panel = gm.popupShop.transform;
        // There is one shop item per type; UpdateShop shows only the item whose type matches the
        // current aviary.
        shop.animalItems = new ShopPanelItemAnimal[AnimalTypes];
        for (int type = 0; type < AnimalTypes; type++)
        {
            var item = Obj("ShopItem" + type, panel).AddComponent<ShopPanelItemAnimal>();
            item.animalType = type;
            item.priceText = Label("Price", item.transform);
            item.itemRawImage = Obj("Preview", item.transform).AddComponent<RawImage>();
            Btn("ButtonBuyAnimal" + type, item.transform, item.Buy);
            shop.animalItems[type] = item;
        }
        for (int i = 0; i < 3; i++)
        {
            // A for loop shares its variable across iterations, so without this copy every lambda
            // would see i = 3 and index Decors[3] out of range.
            int num = i;
            Btn("ButtonBuyDecor" + i, panel, () => shop.BuyDecor(num));
        }
        Btn("ButtonSellDecor", panel, shop.SellAllDecor);
        Btn("ButtonCloseShop", panel, () => gm.ButtonShop(false));

        shop.noMoneyPanel = Obj("PopupNoMoney", ui, false);
        var noMoney = shop.noMoneyPanel.AddComponent<NoMoneyController>();
        Label("NoMoneyText", shop.noMoneyPanel.transform, "Not enough coins.");
        // The reward button is stored on NoMoneyController so that it can show or hide it.
        noMoney.rewardOnNoMoney = Btn("ButtonReward", shop.noMoneyPanel.transform, gm.RewardAds).gameObject;
        Btn("ButtonCloseNoMoney", shop.noMoneyPanel.transform, () => shop.noMoneyPanel.SetActive(false));
    }

    static Fases Face(string name, Transform parent)
    {
        var f = Obj(name, parent).AddComponent<Fases>();
        f.faces = Blank<Sprite>("Face", 4);
        f.face = Picture("Face", f.transform);
        f.textHappyRate = Label("Rate", f.transform);
        return f;
    }

    static void BuildFishInfo(GameManager gm, Transform ui)
    {
        gm.popupFishInfo = Obj("PopupFishInfo", ui, false);
        var t = gm.popupFishInfo.transform;
        var info = gm.popupFishInfo.AddComponent<PopupFishInfo>();
        info.nameFish = Label("Name", t);
        info.fishImage = Picture("Picture", t);
        info.iconCaviarLock = Label("YoungIcon", t, "young").gameObject;
        info.iconCaviarDisable = Label("HasYoungIcon", t, "has young").gameObject;
        info.babyIcon = Picture("BabyIcon", t);
        info.textLifePeriod = Label("LifePeriod", t);
        info.textTimeLeft = Label("TimeLeft", t);
        info.commonHappy = Face("CommonHappy", t);
        info.eatHappy = Face("EatHappy", t);
        info.decorHappy = Face("DecorHappy", t);
        info.mudHappy = Face("MudHappy", t);
        info.needHappy = Obj("NeedHappy", t);
        info.needHappyText = Label("NeedHappyText", info.needHappy.transform);
        // Four satiety segments for the fish info popup.
        info.satietySegment = new GameObject[4];
        for (int i = 0; i < 4; i++) info.satietySegment[i] = Obj("Satiety" + i, t);
        info.textSellCost = Label("SellCost", t);
        Btn("ButtonSellFish", t, info.SellFish);
        Btn("ButtonCloseFishInfo", t, gm.CloseFishInfo);
    }

    static void BuildAquariumInfo(GameManager gm, Transform ui, Transform holder)
    {
        gm.popupAquqriumInfo = Obj("PopupAquariumInfo", ui, false);
        var valters = gm.GetComponent<ValterController>();
        valters.aquariumInfoContent = Obj("List", gm.popupAquqriumInfo.transform).transform;
        Btn("ButtonCloseAquarium", gm.popupAquqriumInfo.transform, () => gm.ClickAquqriumInfo(false));
        // The aviary list item is built under the inactive holder and kept on ValterController as
        // aquariumInfoItem.
        var item = Obj("AquariumItem", holder).AddComponent<PopupAquariumInfo>();
        item.nameFish = Label("Name", item.transform);
        item.fishImage = Picture("Picture", item.transform);
        item.iconCaviarLock = Label("YoungIcon", item.transform, "young").gameObject;
        item.iconCaviarDisable = Label("HasYoungIcon", item.transform, "has young").gameObject;
        // The Details button has an empty listener.
        Btn("Details", item.transform, () => { });
        Btn("Sell", item.transform, item.SellFish);
        valters.aquariumInfoItem = item;
    }

    /// <summary>
    /// An aviary's AnimalManagger, Valter and AlgaController live on one object. With places = 5,
    /// the decor places sit at local x -5, -2.5, 0, 2.5 and 5.
    /// </summary>
    static AnimalManagger Tank(string name, Vector3 position, int type, int index, int places)
    {
        var go = Obj(name);
        go.transform.position = position;
        var animals = go.AddComponent<AnimalManagger>();
        var valter = go.AddComponent<Valter>();
        var alga = go.AddComponent<AlgaController>();
        valter.animalType = type;
        valter.valterCount = index;
        animals.animalParrent = Obj("Animals", go.transform).transform;
        animals.fishObject = new GameObject[0];
        alga.algasParrent = Obj("Decor", go.transform).transform;
        alga.Plan1 = new Transform[places];
        for (int i = 0; i < places; i++)
        {
            alga.Plan1[i] = Obj("Place" + i, go.transform).transform;
            alga.Plan1[i].localPosition = new Vector3(-5 + 2.5f * i, -0.5f, 2);
        }
        return animals;
    }

    static void BuildGame()
    {
        var gm = BuildCommon();
        var ui = GameObject.Find("Canvas").transform;
        var valters = gm.GetComponent<ValterController>();
        Btn("ButtonShop", ui, () => gm.ButtonShop(true));
        Btn("ButtonAquarium", ui, () => gm.ClickAquqriumInfo(true));
        // Two aviaries: Aviary0 at the origin with type 0, and Aviary1 at x = 30 with type 2, each
        // with five decor places.
        var tanks = new[] { Tank("Aviary0", Vector3.zero, 0, 0, 5), Tank("Aviary1", new Vector3(30, 0, 0), 2, 1, 5) };
        valters.valters = tanks.Select(t => t.GetComponent<Valter>()).ToArray();
        for (int i = 0; i < tanks.Length; i++)
        {
            // Copies the loop index so each aviary button's lambda selects its own aviary instead
            // of the final value of i.
            int index = i;
            Btn("ButtonAviary" + i, ui, () => valters.SelectValter(index));
            Btn("ButtonFeed" + i, ui, tanks[i].Feed);
        }

        var mud = Obj("MudArea");
        mud.transform.position = new Vector3(0, 1, -3);
        // The dirt area is scaled to 13 by 4 in front of the first aviary.
        mud.transform.localScale = new Vector3(13, 4, 1);
        mud.AddComponent<MudController>();

        var roe = Obj("Roe");
        var cavar = roe.AddComponent<Cavar>();
        // The Cavar component is set with a timeToShow of 20.
        cavar.timeToShow = 20;
        roe.AddComponent<Rigidbody>();

        Obj("CheatPanel", ui).AddComponent<NotFinalVersionAddMoney>();
        var rocks = Obj("Rocks", prefabHolder);
        // The rocks object is created under the inactive prefab holder and handed to the init
        // component.
        Obj("StaticBatch").AddComponent<init>().go = new[] { rocks };

        var keeper = Obj("Keeper");
        keeper.AddComponent<NavMeshAgent>().speed = 2;
        var gate = Obj("Gate");
        gate.transform.position = new Vector3(6, 0, 0);
        // The keeper's follower targets the gate at x = 6, and its agent moves at speed 2.
        Obj("KeeperBrain", keeper.transform).AddComponent<NavMeshFollower>().target = gate.transform;
    }

    static void BuildMenu()
    {
        var gm = BuildCommon();
        // The Menu has no aviaries, so Look prints no aviary lines here.
        gm.GetComponent<ValterController>().valters = new Valter[0];
        // The display tank has no decor places, and isMenu is what Look uses to list its animals
        // as display animals.
        var tank = Tank("MenuTank", new Vector3(0, 0, 0), 0, 0, 0);
        tank.isMenu = true;
        var animals = gm.GetComponent<ShopController>().animalShop.Animals;
        // The five array slots match AnimalTypes; the prefab FishBots themselves get this tank as
        // their manager.
        tank.fishObject = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            animals[i].parrentMannager = tank;
            tank.fishObject[i] = animals[i].gameObject;
        }

        var levels = Obj("Levels").transform;
        // Three level buttons, each with three stars: the opened stars start inactive and the
        // locked stars start active.
        for (int n = 1; n <= 3; n++)
        {
            var go = Obj("ButtonLevel" + n, levels);
            var level = go.AddComponent<LevelButton>();
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            button.onClick.AddListener(level.LoadLevel);
            level.levelNumber = n;
            level.textLevelNumber = Label("Number", button.transform);
            level.spriteButtonOpened = new Sprite { name = "Opened" };
            level.spriteButtonLocked = new Sprite { name = "Locked" };
            level.starsOpened = new GameObject[3];
            level.starsLocked = new GameObject[3];
            for (int s = 0; s < 3; s++)
            {
                level.starsOpened[s] = Obj("Star" + s, button.transform, false);
                level.starsLocked[s] = Obj("StarLocked" + s, button.transform);
            }
        }
    }

    static void BuildLoading()
    {
        var go = Obj("LoadScreen");
        var screen = go.AddComponent<BookLoadScreen>();
        var panel = Obj("LoadingPanel", go.transform);
        Label("LoadingPanelText", panel.transform, "Loading...");
        // BookLoadScreen's fields are non-public, so reflection sets them the way the inspector
        // would.
        Field(screen, "loadingPanel", panel);
        Field(screen, "charText", Label("CharText", go.transform));
        Field(screen, "bookId", "YOUR_BOOK_SHEET_ID");
        Btn("ButtonRestart", go.transform, screen.Restart);
        Btn("ButtonReward", go.transform, screen.Reward);
        Obj("Beacons").AddComponent<BeaconsInSpaceStarter>().key = string.Empty;
    }
}
