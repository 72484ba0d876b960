/*
 * Plays the Game scene through the Play base class: each test starts it with Host.Start or
 * StartGame, then presses named buttons, lets game time pass with Wait and buys animals with Buy.
 * It checks the visible result through Text, Open, Coins, Console and the saved PlayerPrefs. The
 * checks rest on the game's tuned numbers, such as a start of 50 coins and prices of 10, so a
 * balance change shows up here as a failed equality. Calling Host.Start again inside a test checks
 * what the save brings back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Game scene, played through the example host.</summary>
public class GameSceneTests : Play
{
    [Fact]
    public void LoadingEndsThenTutorialMoneyAndLevelShow()
    {
        Host.Start(Scenes.Game);
        Assert.False(Open("PopupLoading"));
        Assert.Equal(6, CloudLoadedParam.Instance.livingParams.Length);
        Assert.Equal(5, ShopController.Instance.animalShop.cloudAnimalItem.Length);
        Assert.True(Open("PopupTutor"));
        Assert.Equal("50", Text("Money"));
        Assert.Equal("0", Text("Level"));
    }

    [Fact]
    public void TutorialPauseAndResumeStopAndRunTime()
    {
        Host.Start(Scenes.Game);
        // The tutorial shown at start holds time at scale 0 until it is closed; the pause popup
        // does the same, and ButtonTutor shows the tutorial again.
        Assert.Equal(0, Time.timeScale);
        Press("ButtonTutorExit");
        Assert.False(Open("PopupTutor"));
        Assert.Equal(1, Time.timeScale);
        Press("ButtonPause");
        Assert.True(Open("PopupPause"));
        Assert.Equal(0, Time.timeScale);
        Press("ButtonResume");
        Assert.Equal(1, Time.timeScale);
        Press("ButtonTutor");
        Assert.True(Open("PopupTutor"));
    }

    [Fact]
    public void MissionsRaiseTheLevelAndItIsRebuiltOnStart()
    {
        StartGame();
        // Four GrowAChild missions reach level 1 with the bar at 0.1; after the reload both must
        // show the same again.
        for (int i = 0; i < 4; i++)
            ExperienceLevel.CompleteMission(TaskType.GrowAChild);
        Assert.Equal("1", Text("Level"));
        Assert.Equal(0.1f, GameManager.Instance.barExp.fillAmount, 3);
        Host.Start(Scenes.Game);
        Assert.Equal("1", Text("Level"));
        Assert.Equal(0.1f, GameManager.Instance.barExp.fillAmount, 3);
    }

    [Fact]
    public void AnimalsGrowUpGetHungryAndDie()
    {
        StartGame();
        Buy(2);
        var animals = Tank.fishs.ToList();
        // After 31 seconds both bought animals are adults at full scale, one of each sex; after
        // 105 more, all have died, compare equal to null as destroyed objects do, and the save
        // holds no animals.
        Wait(31);
        Assert.All(animals, a => Assert.True(a.adult));
        Assert.Equal(Vector3.one, animals[0].transform.localScale);
        Assert.Equal(1, animals.Count(a => a.isMale));
        Wait(105);
        Assert.Empty(Tank.fishs);
        Assert.All(animals, a => Assert.True(a == null));
        Assert.Empty(SaveManager.Instance.saveData.campainSaver[0].animals);
    }

    [Fact]
    public void FeedingCostsACoinAndTheAnimalEats()
    {
        StartGame();
        Buy(1);
        Wait(31);
        var animal = Tank.fishs[0];
        int exp = PlayerPrefs.GetInt("totalExp");
        Press("ButtonFeed0");
        // The animal costs 10 of the 50 coins and the feed 1, leaving 39.
        Assert.Equal(39, Coins);
        Assert.NotNull(Find<Worm>());
        // Waits in 0.05 s steps, at most 400 of them (20 s), until the worm is eaten; Satiety is
        // then 3 and experience has grown by 5.
        for (int i = 0; i < 400 && Find<Worm>() != null; i++)
            Wait(0.05f);
        Assert.Null(Find<Worm>());
        Assert.Equal(3, animal.Satiety);
        Assert.Equal(exp + 5, PlayerPrefs.GetInt("totalExp"));
        Press("ButtonFeed0");
        Wait(20);
        Assert.Null(Find<Worm>());
    }

    [Fact]
    public void AHappyPairMatesAndTheMotherGivesBirth()
    {
        StartGame();
        HappyPair();
        int exp = PlayerPrefs.GetInt("totalExp");
        // Within 12 seconds the female of the pair carries a baby; 22 seconds later a third, young
        // animal has the mother's material, the male's activeTimer lies between 200 and 230, and
        // experience has grown by 20 and 30.
        Wait(12);
        var mother = Tank.fishs.Single(a => a.isMama);
        Assert.False(mother.isMale);
        Assert.True(mother.withBaby);
        Wait(22);
        Assert.Equal(3, Tank.fishs.Count);
        Assert.False(Tank.fishs[2].adult);
        Assert.Equal(mother.material, Tank.fishs[2].material);
        Assert.InRange(Tank.fishs.Single(a => a.isMale).activeTimer, 200, 230);
        Assert.Equal(exp + 20 + 30, PlayerPrefs.GetInt("totalExp"));
    }

    [Fact]
    public void RoeHatchesTwoToFourYoung()
    {
        StartGame();
        Wait(21);
        int young = PlayerPrefs.GetInt("CountFishType0");
        // With no purchase, roe hatches within 21 seconds into two to four young, each worth 30
        // experience; three young, for example, give 90.
        Assert.InRange(young, 2, 4);
        Assert.Null(GameObject.Find("Roe"));
        Assert.Equal(30 * young, PlayerPrefs.GetInt("totalExp"));
    }

    [Fact]
    public void DirtComesAndRubbingItOffPays()
    {
        StartGame();
        var mud = Find<MudController>();
        // Polls in half-second steps, at most 600 (300 s), until dirt appears; it lowers HappyRate
        // to -1, and one rub clears it and pays 5 coins (50 to 55).
        for (int i = 0; i < 600 && mud.muds.Count == 0; i++)
            Wait(0.5f);
        Assert.Single(mud.muds);
        Assert.Contains("The glass is dirty.", Text("MessageText"));
        Assert.Equal(-1, mud.HappyRate());
        Assert.True(Host.Rub(1));
        Assert.Empty(mud.muds);
        Assert.Equal(55, Coins);
        Assert.Equal(0, mud.HappyRate());
    }

    [Fact]
    public void DecorIsBoughtIntoAFreePlaceAndSoldBack()
    {
        StartGame();
        var alga = ValterController.Instance.currentValter.algaController;
        Press("ButtonShop");
        Press("ButtonBuyDecor1");
        // Decor 1 costs 15 (50 to 35), lands in a free place recorded both in algas and in the
        // save, and adds 10 happiness; selling all decor refunds the 15 and resets every place to
        // -1.
        Assert.Equal(35, Coins);
        int place = Array.IndexOf(alga.algas, 1);
        var save = SaveManager.Instance.saveData.campainSaver[0];
        Assert.Equal(1, save.decorsOnPlate[place]);
        Assert.Equal(10, alga.commonHappy);
        Press("ButtonSellDecor");
        Assert.Equal(50, Coins);
        Assert.All(alga.algas, a => Assert.Equal(-1, a));
        Assert.All(save.decorsOnPlate, d => Assert.Equal(-1, d));
        Assert.Equal(0, alga.commonHappy);
    }

    [Fact]
    public void ShopShowsPreviewsSellsAnimalsAndOffersAReward()
    {
        StartGame();
        Assert.Contains("[analytics] Shop", Console(() => Press("ButtonShop")));
        Assert.True(GameObject.Find("InShop").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("Game").GetComponent<AudioSource>().isPlaying);
        var item = ShopController.Instance.animalItems[0];
        Assert.Same(item.mannequin.texture, item.itemRawImage.texture);
        Assert.False(item.mannequin.GetComponentInChildren<FishBot>().enabled);
        Assert.False(ShopController.Instance.animalItems[2].gameObject.activeSelf);
        // Five animals at 10 coins each spend all 50; a sixth press opens the no-money popup, and
        // the reward adds 25.
        for (int i = 0; i < 5; i++)
            Press("ButtonBuyAnimal0");
        Assert.Equal(5, Tank.fishs.Count);
        Assert.Equal("0", Text("Money"));
        Press("ButtonBuyAnimal0");
        Assert.True(Open("PopupNoMoney"));
        Press("ButtonReward");
        Assert.Equal(25, Coins);
        Press("ButtonCloseShop");
        Assert.True(GameObject.Find("Game").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnAnimalIsSoldFromBothPopups()
    {
        StartGame();
        Buy(1);
        Assert.True(Host.Click("#1"));
        Press("ButtonSellFish");
        // Selling pays the SellCost of 4: 50 - 10 + 4 = 44; buying again and selling from the
        // aquarium popup gives 34 + 4 = 38.
        Assert.Equal(44, Coins);
        Assert.Empty(Tank.fishs);
        Assert.False(Open("PopupFishInfo"));
        Buy(1);
        Press("ButtonAquarium");
        Press("Sell");
        Assert.Equal(38, Coins);
        Assert.Empty(Tank.fishs);
    }

    [Fact]
    public void InfoPopupsShowTheAnimal()
    {
        StartGame();
        Buy(1);
        Host.Click("#1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Duck", Text("Name"));
        Assert.Equal("To Adult", Text("LifePeriod"));
        Assert.Equal("4", Text("SellCost"));
        Assert.True(Open("YoungIcon"));
        Assert.True(Open("Satiety2"));
        Assert.False(Open("Satiety3"));
        Press("ButtonCloseFishInfo");
        Press("ButtonAquarium");
        Assert.Single(ValterController.Instance.aquariumInfoContent.GetComponentsInChildren<PopupAquariumInfo>());
        Press("Details");
        Assert.True(Open("PopupFishInfo"));
        Assert.False(Open("PopupAquariumInfo"));
    }

    [Fact]
    public void MessagesShowOneAtATime()
    {
        StartGame();
        // The second message waits until the first has shown for about 3 seconds, and both are
        // gone 7 seconds later; a message added 2.7 s into another one's showing is on screen 0.5
        // s after, once the first one's time has run out.
        MessagesController.Insatance.Add(MessagesController.MessageKind.NewFish);
        MessagesController.Insatance.Add(MessagesController.MessageKind.SellDecor);
        Wait(0.1f);
        Assert.Contains("got new animal", Text("MessageText"));
        Wait(3);
        Assert.Contains("sold all decorations", Text("MessageText"));
        Wait(4);
        Assert.False(Open("MessageText"));
        MessagesController.Insatance.Add(MessagesController.MessageKind.NewFish);
        Wait(2.7f);
        MessagesController.Insatance.Add(MessagesController.MessageKind.SellDecor);
        Wait(0.5f);
        Assert.Contains("sold all decorations", Text("MessageText"));
    }

    [Fact]
    public void TheCameraMovesToTheCurrentAviaryWhichKeepsItsLimit()
    {
        StartGame();
        Press("ButtonAviary1");
        var camera = Find<CameraMove>();
        Wait(10);
        // Aviary 1 sits at x = 30, so the camera settles there plus its diff offset; aviary 1
        // takes six animals at 20 coins, so Buy(7) after 200 more coins ends with 250 - 120 = 130.
        Assert.True(Vector3.Distance(camera.transform.position, new Vector3(30, 0, 0) + camera.diff) < 0.5f);
        camera.InstanseMoveToTarget(Vector3.zero);
        Wait(1);
        Assert.Equal(camera.diff, camera.transform.position);
        ShopController.Instance.AddMoney(200);
        Buy(7);
        Assert.Equal(6, Tank.fishs.Count);
        Assert.Equal(250 - 6 * 20, Coins);
    }

    [Fact]
    public void AnimalsDecorCoinsAndExperienceComeBack()
    {
        StartGame();
        Buy(2);
        Press("ButtonShop");
        Press("ButtonBuyDecor0");
        Press("ButtonCloseShop");
        ExperienceLevel.CompleteMission(TaskType.Eat);
        Host.Start(Scenes.Game);
        // Two animals, decor 0 bought for 10 coins (50 - 20 - 10 = 20) and one Eat mission's 0.05
        // of the bar must all come back after the reload.
        Assert.Equal(2, Tank.fishs.Count);
        Assert.Contains(0, ValterController.Instance.currentValter.algaController.algas);
        Assert.Equal("20", Text("Money"));
        Assert.Equal(0.05f, GameManager.Instance.barExp.fillAmount, 3);
    }

    [Fact]
    public void LosingThenRestartURLSoundsAndMenu()
    {
        StartGame();
        Buy(5);
        foreach (var animal in Tank.fishs.ToList())
            animal.ActionDie();
        // With every animal dead, the lose popup shows within 11 seconds; ButtonNextLevel loads a
        // new scene, told apart by its handle, that starts with 0 coins, while ButtonRestart
        // brings back 50.
        Wait(11);
        Assert.True(Open("PopupLose"));
        int scene = SceneManager.GetActiveScene().handle;
        Press("ButtonNextLevel");
        Assert.NotEqual(scene, SceneManager.GetActiveScene().handle);
        Assert.Equal(0, Coins);
        GameManager.Instance.Lose();
        Assert.Contains("Replay Level", Console(() => Press("ButtonRestart")));
        Assert.Equal(50, Coins);
        Assert.False(Open("PopupLose"));
        Assert.Contains("[open url] YOUR_GAME_URL", Console(() => Press("ButtonOpenUrl")));
        Press("ButtonPause");
        Press("ButtonMusicOff");
        Assert.False(GameObject.Find("Game").GetComponent<AudioSource>().isPlaying);
        Press("ButtonMainMenu");
        Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SmallParts()
    {
        StartGame();
        Assert.Null(GameObject.Find("CheatPanel"));
        // Rocks are cloned and marked static, ButtonBack only shows inside the shop, and the
        // Keeper reaches (6, 0, 0) within 4 seconds.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Rocks(Clone)" && t.gameObject.isStatic);
        Assert.False(Open("ButtonBack"));
        Press("ButtonShop");
        Assert.True(Open("ButtonBack"));
        Press("ButtonBack");
        var keeper = GameObject.Find("Keeper").transform;
        Wait(4);
        Assert.True(Vector3.Distance(keeper.position, new Vector3(6, 0, 0)) < 0.1f);

        Buy(1);
        var custom = Tank.fishs[0].animalCustomize;
        // A young animal's model is at half scale, and SetParam(true, 1, false) picks the mesh
        // named Male0_1.
        Assert.Equal(Vector3.one * 0.5f, custom.transform.localScale);
        custom.SetWithBaby(true);
        Assert.True(custom.babyIcons.activeSelf);
        custom.SetParam(true, 1, false);
        Assert.Equal("Male0_1", custom.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.name);

        var face = UnityEngine.Object.FindObjectsOfType<Fases>(true)[0];
        // A GladeState of 7 shows "+7" with faces[3], and -2 shows "-2" with faces[0], so positive
        // rates carry a plus sign.
        face.GladeState = 7;
        Assert.Equal("+7", face.textHappyRate.text);
        Assert.Same(face.faces[3], face.face.sprite);
        face.GladeState = -2;
        Assert.Equal("-2", face.textHappyRate.text);
        Assert.Same(face.faces[0], face.face.sprite);
    }
}
