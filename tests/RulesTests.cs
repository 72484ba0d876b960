/*
 * Checks the game's core rules in the Game scene: experience, animal satiety and death, pairing,
 * tank bounds, decoration happiness, the dirt area, coins and the lose condition, and what
 * survives a restart. Each test starts through StartGame, uses the Play helpers to buy, wait and
 * press buttons, then inspects the tank's animals, the controllers' singletons and the open
 * popups. Waits advance simulated frames, so the second counts set how far timers such as growth
 * and pairing have run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on.</summary>
public class RulesTests : Play
{
    [Fact]
    public void ExperienceGainsOneLevelACall()
    {
        StartGame();
        var level = ExperienceLevel.Instance;
        // From level 0, 450 experience raises the count by exactly one level and leaves the excess
        // as progress above 1 (1.75), instead of rolling it into further levels.
        level.AddExpL(450);
        Assert.Equal(1, level.Count);
        Assert.Equal(1.75f, level.Progress, 3);
    }

    [Fact]
    public void AnAnimalsSatietyIsBoundedAndNothingInterruptsDying()
    {
        StartGame();
        Buy(1);
        var animal = Tank.fishs[0];
        // At 29 seconds the animal is still young, and its satiety has fallen to 2.
        Wait(29);
        Assert.False(animal.adult);
        Assert.Equal(2, animal.Satiety);
        // The setter clamps satiety to the range 0 to 3: 9 becomes 3 and -1 becomes 0, and
        // reaching 0 puts the animal into Die.
        animal.Satiety = 9;
        Assert.Equal(3, animal.Satiety);
        animal.Satiety = -1;
        Assert.Equal(0, animal.Satiety);
        Assert.Equal(FishBot.StateFish.Die, animal.stateFish);
        // Once dying, neither a new worm nor a call to swim to a mate may change the state.
        animal.WormAddNew();
        animal.SwimToGirl();
        Assert.Equal(FishBot.StateFish.Die, animal.stateFish);
        Buy(2);
        Wait(31);
        Press("ButtonFeed0");
        var chaser = Tank.fishs[1];
        // An animal that dies while food is in the tank stays in Die, and after 5 seconds no worm
        // is left.
        chaser.ActionDie();
        Wait(5);
        Assert.Null(Find<Worm>());
        Assert.Equal(FishBot.StateFish.Die, chaser.stateFish);
    }

    [Fact]
    public void MatingIsNotInterruptedByFoodButByDeath()
    {
        StartGame();
        HappyPair();
        // Polls in 0.05 s steps for at most 200 steps (10 s) until the first animal starts
        // MakeChild.
        for (int i = 0; i < 200 && Tank.fishs[0].stateFish != FishBot.StateFish.MakeChild; i++)
            Wait(0.05f);
        // Food must not pull either partner out of MakeChild.
        Press("ButtonFeed0");
        Assert.All(Tank.fishs, a => Assert.Equal(FishBot.StateFish.MakeChild, a.stateFish));
        var dying = Tank.fishs.Single(a => a.isMama);
        // The mother's death ends the mating: she reaches Die and no longer carries a baby.
        dying.ActionDie();
        Wait(8);
        Assert.Equal(FishBot.StateFish.Die, dying.stateFish);
        Assert.False(dying.withBaby);
    }

    [Fact]
    public void TheTankPairsItsAnimalsWhenItsTimerRunsOut()
    {
        StartGame();
        Wait(5);
        Buy(2);
        Press("ButtonShop");
        Press("ButtonBuyDecor0");
        Press("ButtonCloseShop");
        // After these waits, pairing has set a partner on every animal.
        Wait(37);
        Assert.All(Tank.fishs, a => Assert.NotNull(a.parrent));
    }

    [Fact]
    public void TheTankPairsAMaleOnlyWithAFemaleThatHasNotBred()
    {
        StartGame();
        Buy(4);
        Wait(31);
        Tank.fishs.ForEach(a => a.Satiety = 3);
        var females = Tank.fishs.Where(a => !a.isMale).ToList();
        // All animals are fed to 3, but every female has already bred, so no pair may form; after
        // the females are sold, the remaining males cannot pair either.
        females.ForEach(a => a.haveBaby = true);
        Tank.FindFishToMakeChild();
        Assert.All(Tank.fishs, a => Assert.Null(a.parrent));
        females.ForEach(ShopController.Instance.SellFish);
        Tank.FindFishToMakeChild();
        Assert.All(Tank.fishs, a => Assert.Null(a.parrent));
    }

    [Fact]
    public void TheTankKeepsItsAreaCountsYoungTwiceAndPicksMales()
    {
        StartGame();
        var tank = Tank;
        // The area reaches x 6.5; 6.6 is outside. GetPositinInArea clamps (9, -3, 0) to (6.5, -1,
        // 0), so y is floored at -1.
        Assert.True(tank.CheckPointInArea(new Vector3(6.5f, 1, 2.5f)));
        Assert.False(tank.CheckPointInArea(new Vector3(6.6f, 0, 0)));
        Assert.Equal(new Vector3(6.5f, -1, 0), tank.GetPositinInArea(new Vector3(9, -3, 0)));
        Buy(2);
        // A male is needed only once the first animal is adult.
        Assert.False(tank.CheckNeedMan(tank.fishs[1]));
        tank.fishs[0].adult = true;
        Assert.True(tank.CheckNeedMan(tank.fishs[1]));
        // An animal carrying a baby counts as two, so two animals give a count of 3.
        tank.fishs[0].withBaby = true;
        Assert.Equal(3, tank.AnimalCount);
    }

    [Fact]
    public void NoPairFormsInAFullAviary()
    {
        StartGame();
        // The extra coins pay for six animals, which fill the aviary; a pair request in a full
        // aviary leaves no partner set.
        ShopController.Instance.AddMoney(100);
        Buy(6);
        var papa = Tank.fishs[0];
        Tank.FishSwimToMakeChild(papa, Tank.fishs[1]);
        Assert.Null(papa.parrent);
    }

    [Fact]
    public void DecorHappinessFollowsTheRateTiersAndPlacesRunOut()
    {
        StartGame();
        Buy(2);
        var alga = ValterController.Instance.currentValter.algaController;
        // The rate starts at 0 with no decoration, rises to 1 with decoration 0, then to 2 after
        // decoration 2 is added.
        Assert.Equal(0, alga.HappyRate());
        alga.AddOnMap(0, 0);
        Assert.Equal(1, alga.HappyRate());
        alga.AddOnMap(2, 1);
        Assert.Equal(2, alga.HappyRate());
        // Fills every remaining place in Plan1, after which the shop must refuse decor without
        // charging.
        for (int place = 2; place < alga.Plan1.Length; place++)
            alga.AddOnMap(0, place);
        Assert.False(alga.CanAddAlga());
        int coins = Coins;
        Press("ButtonShop");
        Press("ButtonBuyDecor0");
        Assert.Equal(coins, Coins);
    }

    [Fact]
    public void DirtStaysInsideItsBox()
    {
        StartGame();
        var mud = Find<MudController>();
        Assert.True(mud.CheckPointInArea(new Vector3(6.5f, 3, -3)));
        Assert.False(mud.CheckPointInArea(new Vector3(0, 3.1f, -3)));
        Assert.Equal(new Vector3(6.5f, -1, -2.5f), mud.GetPositinInArea(new Vector3(10, -5, 0)));
    }

    [Fact]
    public void WithoutAdsShortCoinsAreRefusedWithNoReward()
    {
        StartGame();
        // The Ads setting is static, so the finally block restores it for later tests.
        AdsConfig.Ads = false;
        try
        {
            // 51 is more than the 50 coins held: the purchase fails, the coins stay unchanged, and
            // the no-money popup opens without a reward button.
            Assert.False(ShopController.Instance.Buy(51, 0));
            Assert.Equal(50, Coins);
            Assert.True(Open("PopupNoMoney"));
            Assert.False(Open("ButtonReward"));
        }
        finally
        {
            AdsConfig.Ads = true;
        }
    }

    [Fact]
    public void SellingTheLastAnimalLosesWhenTheCoinsBuyNoneTheAviariesSellAndTimeStaysStopped()
    {
        StartGame();
        Buy(1);
        Press("ButtonShop");
        Press("ButtonBuyDecor1");
        Press("ButtonBuyDecor2");
        Press("ButtonCloseShop");
        Host.Click("#1");
        Press("ButtonSellFish");
        // After the decor purchases and the sale, 9 coins are left, too few for an animal, so the
        // game is lost and time stays at 0.
        Assert.Equal(9, Coins);
        Assert.True(Open("PopupLose"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheGameIsNotLostWhileCoinsBuyAnAnimalAndTheDeadAreNotListed()
    {
        StartGame();
        Buy(1);
        Tank.fishs[0].ActionDie();
        Press("ButtonAquarium");
        // A dead animal gets no entry in the aquarium info list.
        Assert.Empty(ValterController.Instance.aquariumInfoContent.GetComponentsInChildren<PopupAquariumInfo>());
        Press("ButtonCloseAquarium");
        // After 11 seconds the dead animal is gone from the tank, but the coins still buy an
        // animal, so no lose popup opens.
        Wait(11);
        Assert.Empty(Tank.fishs);
        Assert.False(Open("PopupLose"));
    }

    [Fact]
    public void DecorCanBeBoughtAfterARestartOfAnAviarySavedWithout()
    {
        StartGame();
        Buy(1);
        Host.Start(Scenes.Game);
        Press("ButtonShop");
        Press("ButtonBuyDecor0");
        // After a restart the decor purchase still goes through and charges its price (30 coins
        // remain), and a further restart shows decoration 0 saved in the aviary.
        Assert.Equal(30, Coins);
        Host.Start(Scenes.Game);
        Assert.Contains(0, ValterController.Instance.currentValter.algaController.algas);
    }
}
