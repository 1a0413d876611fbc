/*
 * Checks the farming chain end to end: the field grows and is cut, grass pieces are baled, bales
 * and bought feed go into the mixer, and milk is carried to the dairy. Each test starts a
 * classroom run with NewRun, sends scripted commands split on '|', and checks active object
 * counts, component state, task counters and the text in Screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmingTests : TestGame
{
    /// <summary>
    /// Counts only active objects whose name starts with prefix, so an object stops counting once
    /// it is inactive or gone.
    /// </summary>
    static int Count(string prefix) => Host.Objects.Count(o => o.activeInHierarchy && o.name.StartsWith(prefix));

    /// <summary>
    /// Units loaded in the trailer: 0 when empty and capped at 20, the level the tests treat as
    /// full.
    /// </summary>
    static int Trailer => Get<CargoContainer>("Trailer").ContainerCapacity;

    /// <summary>
    /// Replaces the current task with one for item; its amount of 99 keeps it open, and the
    /// assignment's value is that same task, so a test can read its done count later.
    /// </summary>
    static GameTask Track(ItemType item) => Game.taskController.currentTask = new GameTask { actionRequired = item, amount = 99 };

    const string Baler = "send GameManager ChooseCar Traktor|click ChooseNextCar", Harvester = "send GameManager ChooseCar Harvester";

    string Do(string lines) => Run(lines.Split('|'));

    [Fact]
    public void FieldGrowsHarvesterCutsItAndUnloadsIntoTrailerThatSells()
    {
        NewRun(GameRegime.Classroom);
        Assert.Equal(FieldState.PlantGrow, Get<FieldCell>("cell 9 9").cellInfo.state);
        Assert.Equal(TraktorInstrumentType.Harvester, Get<Field>("Field").fieldRequiresInstrument);
        Do("wait 12|" + Harvester);
        Assert.Equal(FieldState.ReadyToCutting, Get<FieldCell>("cell 9 9").cellInfo.state);
        Do("touch Header \"cell *\"");
        // Cutting all 100 cells loads 100 units into the harvester and cuts each cell's wheat to
        // zero height.
        Assert.Equal(100, Game.currentPlayerCarInfo.Capacity);
        Assert.Equal(0f, Get<FieldCell>("cell 9 9").wheatGrass.transform.localScale.y);
        // One grass piece appears per ten cells cut, and the field then asks for the baler.
        Assert.True(Count("cell_for") >= 10);
        Assert.Equal(TraktorInstrumentType.TukMaker, Get<Field>("Field").fieldRequiresInstrument);

        Do("touch Trailer SellPoint");
        Assert.DoesNotContain("SellButton", Screen);
        // After 1.2 seconds the pipe has moved 4 or 5 units, and the harvester has lost exactly
        // what the trailer gained, so the two still sum to 100.
        Do("part Trailer SellPoint|touch Pipe Trailer|wait 1.2");
        Assert.InRange(Trailer, 4, 5);
        Assert.Equal(100 - Trailer, Game.currentPlayerCarInfo.Capacity);
        Do("wait 6");
        Assert.Equal(20, Trailer);
        Assert.Contains("text Popup(Clone): Trailer is full!", Screen);

        Do("part Pipe Trailer|touch Trailer SellPoint|click SellButton");
        // Twenty units sell for 200, 10 each, lifting gold from 300 to 500 and emptying the
        // trailer.
        Assert.Contains("text PopupInfoText: Sold for 200", Screen);
        Assert.Contains("text MoneyText: 500", Screen);
        Assert.Equal(0, Trailer);
        Assert.DoesNotContain("SellButton", Screen);
    }

    [Fact]
    public void BalerMakesBalesThatGoIntoTheMixerAndMixerDelivers()
    {
        NewRun(GameRegime.Classroom);
        Do("wait 12|" + Harvester + "|touch Header \"cell *\"|" + Baler);
        Assert.Same(Find("TraktorBaler").transform, Game.playerTransform);
        // Ten grass pieces make two bales, one per five pieces, and the task counter records both.
        Do("touch Baler cell_for*");
        Assert.Equal(0, Count("cell_for"));
        Assert.Equal(2, Count("tuk"));
        Assert.Equal(2, Game.taskController.Tuked);

        GameTask task = Track(ItemType.TukToMixer);
        Do("click ChooseNextCar|touch tuk* MixerUploadArea");
        Assert.Equal(0, Count("tuk"));
        Assert.Empty(PlayerData.instance.hay);
        Assert.Equal(2, task.done);

        Do("touch TraktorMixer AreaForMixer");
        Assert.Equal(1, Game.taskController.MixerToFieldDelivery);
    }

    [Fact]
    public void ShopSellsFeedToATrailerThatUnloadsItForTheMixer()
    {
        NewRun(GameRegime.Classroom);
        Do(Harvester + "|touch Harvester Shop");
        Assert.Contains("You don’t have any trailer.", Screen);
        Assert.DoesNotContain("ShopButton", Screen);

        Do("part Harvester Shop|send GameManager ChooseCar Traktor|touch Traktor Shop|click ShopButton");
        // The open shop pauses the game with timeScale 0, and closing it restores 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("text FeedPriceText: 50", Screen);
        Do("click CloseShop");
        Assert.DoesNotContain("BuyFeed", Screen);
        Assert.Equal(1, Time.timeScale);

        Do("part Traktor Shop|touch Traktor UnloadingArea");
        Assert.Contains("text PopupInfoText: Trailer empty", Screen);

        Do("part Traktor UnloadingArea|touch Traktor Shop|click ShopButton");
        // Buying feed costs 50, fills the trailer to 20 with a package on it, counts the purchase
        // and hides the button.
        int gold = PlayerData.Gold;
        Do("click BuyFeed");
        Assert.Equal(gold - 50, PlayerData.Gold);
        Assert.Equal(20, Trailer);
        Assert.True(Get<Pricep>("Trailer").full);
        Assert.NotNull(Find("TrailerFeedPackage"));
        Assert.Equal(1, Game.taskController.FeedBought);
        Assert.DoesNotContain("BuyFeed", Screen);

        Do("part Traktor Shop|touch Traktor UnloadingArea");
        // Unloading empties the trailer and turns its package into a loose FeedPackage clone,
        // which the mixer takes as one feed unit.
        Assert.Equal(0, Trailer);
        Assert.False(Get<Pricep>("Trailer").full);
        Assert.Null(Find("TrailerFeedPackage"));
        Assert.NotNull(Find("FeedPackage(Clone)"));

        GameTask task = Track(ItemType.FeedToMixer);
        Do("touch FeedPackage(Clone) MixerUploadArea");
        Assert.Null(Find("FeedPackage(Clone)"));
        Assert.Equal(1, task.done);
    }

    [Fact]
    public void ShopWithTooLittleGoldRefusesFeed()
    {
        NewRun(GameRegime.Classroom);
        Do("touch Traktor Shop|click ShopButton");
        // One gold short of the price of 50: the purchase is refused, and neither gold nor trailer
        // changes.
        PlayerData.Gold = 49;
        Do("click BuyFeed");
        Assert.Contains("text PopupInfoText: Not enough money", Screen);
        Assert.Equal(49, PlayerData.Gold);
        Assert.Equal(0, Trailer);
        Assert.Null(Find("TrailerFeedPackage"));
    }

    [Fact]
    public void MilkTruckTakesAFullStationsMilkAndSellsIt()
    {
        NewRun(GameRegime.Classroom);
        Do("send GameManager ChooseCar MilkTruck|touch MilkTruck DairyFactory");
        Assert.Contains("text PopupInfoText: Milk truck empty", Screen);
        Do("part MilkTruck DairyFactory|touch MilkTruck MilkStaion");
        Assert.Contains("text PopupInfoText: Milking machine has not been filled to 100%.", Screen);

        // Ten seconds fill the station; loading then fills the truck to 100 and leaves the station
        // between 0 and 1.
        Do("part MilkTruck MilkStaion|wait 10|touch MilkTruck MilkStaion");
        Assert.True(Get<MilkTruck>("MilkTruck").full);
        Assert.Contains("text MilkTruckGUIContainer: 100", Screen);
        Assert.InRange(Get<MilkStation>("MilkingMachine").FillingLevel, 0, 1);
        Do("part MilkTruck MilkStaion|touch MilkTruck MilkStaion");
        Assert.Contains("text PopupInfoText: Milk truck already full", Screen);

        Do("part MilkTruck MilkStaion|touch MilkTruck DairyFactory");
        // Selling the milk lifts gold from 300 to 550, a price of 250.
        Assert.Equal(550, PlayerData.Gold);
        Assert.False(Get<MilkTruck>("MilkTruck").full);
        Assert.Contains("text MilkTruckGUIContainer: 0", Screen);
        Assert.Equal(1, Game.taskController.SoldMilk);
    }

    [Fact]
    public void TrailerShowsItsGuiAndDeliversPurchasesHome()
    {
        NewRun(GameRegime.Classroom);
        Assert.NotNull(Find("PricepGUI"));
        GameTask task = Track(ItemType.DeliveredToHomeStore);
        Do("touch TrailerInstrument Home");
        Assert.Contains("You successfully delivered your purchases.", Screen);
        Assert.Equal(1, task.done);
        Do(Harvester);
        Assert.Null(Find("PricepGUI"));
        Assert.NotNull(Find("HarvesterGUI"));
    }

    [Fact]
    public void CutGrassEveryTenthCellAndBaleEveryFifth()
    {
        NewRun(GameRegime.Classroom);
        Do("wait 12|" + Harvester);
        // Nine cut cells give no piece and the tenth gives the first; rows 1 to 3 add thirty more,
        // 40 cells in all, for 4 pieces.
        Run(Enumerable.Range(0, 9).Select(j => $"touch Header \"cell 0 {j}\"").ToArray());
        Assert.Equal(0, Count("cell_for"));
        Do("touch Header \"cell 0 9\"");
        Assert.Equal(1, Count("cell_for"));
        Do("touch Header \"cell 1*\"|touch Header \"cell 2*\"|touch Header \"cell 3*\"");
        Assert.Equal(4, Count("cell_for"));

        // Four pieces are one short of a bale; once row 4 adds a fifth, the next pass makes one
        // bale, so pieces gathered on an earlier pass still count.
        Do(Baler + "|touch Baler cell_for*");
        Assert.Equal(0, Count("tuk"));
        Do(Harvester + "|touch Header \"cell 4*\"|" + Baler + "|touch Baler cell_for*");
        Assert.Equal(1, Count("tuk"));
        Assert.Equal(1, Game.taskController.Tuked);
    }
}
