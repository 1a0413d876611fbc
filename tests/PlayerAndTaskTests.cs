/*
 * Checks what carries from one run into the next and how tasks pay out. Tests set PlayerData
 * values directly, call Save where a value must come back, start a new run, and compare
 * PlayerData, the scene, the task controller and Screen. Missions are won by refuelling at level
 * 4, where each refuel costs 100 gold and only the first refuel done for the task pays the 100
 * reward.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary> Issues 4 and 5: saving the player's progress, missions, free-ride tasks and the classroom </summary>
public class PlayerAndTaskTests : TestGame
{
    static RCCCarControllerV2 PlayerRcc => Game.playerTransform.GetComponent<RCCCarControllerV2>();

    /// <summary> Level 4 asks for a refuel with the tractor: a low tank, then the station's button </summary>
    void Refuel()
    {
        // Parting before touching starts a new contact, so Refuel can be called twice in a row.
        PlayerData.Fuel = 50;
        Run("part Traktor Refilling", "touch Traktor Refilling", "click InteractionButton");
    }

    [Fact]
    public void SavedGoldLevelAndSteeringComeBackInANewRunAndLoadLastPlaysTheHighestLevel()
    {
        NewRun(GameRegime.Free);
        PlayerData.Gold = 777;
        PlayerData.highestLevel = 3;
        // Steering type 2 turns the car to accelerometer steering with the wheel control off, as
        // the next run shows.
        Run("send GameManager SetStereringType 2", "click Save");

        NewRun(GameRegime.Mission, 1);
        Assert.Contains("text MoneyText: 777", Screen);
        Assert.Equal(3, PlayerData.highestLevel);
        Assert.Equal(2, PlayerData.steeringType);
        Assert.True(PlayerRcc.useAccelerometerForSteer);
        Assert.False(PlayerRcc.steeringWheelControl);

        // LoadLast plays the saved highest level, 3, whose task is selling milk with the milk
        // truck.
        Run("send GameManager LoadLast");
        Assert.Equal("game", Host.ActiveScene);
        Assert.Equal(3, PlayerData.missionLevel);
        Assert.Equal(ItemType.SoldMilk, Game.taskController.currentTask.actionRequired);
        Assert.Equal(CarType.MilkTruck, Game.playerCar.type);
    }

    [Fact]
    public void GrownFieldAndTutorialFlagsComeBackInANewRun()
    {
        NewRun(GameRegime.Free);
        Run("wait 11", "send GameManager TutorialCompletedTimber", "send GameManager TutorialCompletedTow");
        Assert.All(Get<Field>("Field").fieldCells.Cast<FieldCell>(), c => Assert.Equal(FieldState.ReadyToCutting, c.cellInfo.state));

        NewRun(GameRegime.Free);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerData.tutorialCompleted, PlayerData.tutorialTimberCompleted, PlayerData.tutorialTowCompleted });
        FieldCell[] cells = Get<Field>("Field").fieldCells.Cast<FieldCell>().ToArray();
        Assert.Equal(100, cells.Length);
        Assert.All(cells, c =>
        {
            Assert.Equal(FieldState.ReadyToCutting, c.cellInfo.state);
            Assert.True(c.wheatGrass.transform.localScale.y > 0.99f);
        });

        // The field's cut count comes back too: five cells cut before the save and five after make the tenth
        string[] cut(int from) => Enumerable.Range(from, 5).Select(j => $"touch Header \"cell 0 {j}\"").Prepend("send GameManager ChooseCar Harvester").ToArray();
        Run(cut(0).Append("click Save").ToArray());
        NewRun(GameRegime.Free);
        Run(cut(5));
        Assert.Single(Host.Objects, o => o.activeInHierarchy && o.name.StartsWith("cell_for"));
    }

    [Fact]
    public void EachFieldIsSavedOnceHoweverOftenItIsBuilt()
    {
        NewRun(GameRegime.Mission);
        Run("click Save");
        NewRun(GameRegime.Mission);
        Run("click Save");
        NewRun(GameRegime.Free);
        // Two saves of mission runs still leave a single field entry.
        Assert.Single(PlayerData.instance.fieldInfos);
    }

    [Fact]
    public void UpgradeSetsTheFlagAndLoadsTheMenu()
    {
        NewRun(GameRegime.Free);
        Run("click Upgrade");
        Assert.True(PlayerData.instance.goToUpgradeMenuFlag);
        Assert.Equal("menu", Host.ActiveScene);
    }

    [Fact]
    public void MissionStartsWithItsCarAtItsStartPosition()
    {
        NewRun(GameRegime.Mission, 1);
        Assert.Equal(CarType.Harvester, Game.playerCar.type);
        Vector3 start = Find("FieldStart").transform.position, at = Game.playerTransform.position;
        // Only x and z are compared; the height is left out.
        Assert.Equal((start.x, start.z), (at.x, at.z));
        Assert.Contains("text HarvesterGUIContainer", Screen);
    }

    [Theory]
    [InlineData("NextLevel", "game", 5)]
    [InlineData("Restart", "game", 4)]
    [InlineData("Menu", "menu", 4)]
    public void WonMissionPaysRaisesTheSavedHighestLevelAndItsMenuGoesOn(string button, string scene, int level)
    {
        NewRun(GameRegime.Mission, 4);
        PlayerData.highestLevel = 4;
        Refuel();
        string screen = Screen;
        Assert.Contains("text RewardText: 100", screen);
        Assert.Contains("button " + button, screen);
        // From 300 gold the refuel takes 100 and the reward gives 100 back; the highest level goes
        // from 4 to 5 and the game is paused.
        Assert.Equal(300 - 100 + 100, PlayerData.Gold);
        Assert.Equal(5, PlayerData.highestLevel);
        Assert.Equal(0, Time.timeScale);

        // NextLevel plays level 5, Restart replays 4 and Menu loads the menu scene keeping level
        // 4; each one unpauses.
        Run("click " + button);
        Assert.Equal(scene, Host.ActiveScene);
        Assert.Equal(level, PlayerData.missionLevel);
        Assert.Equal(1, Time.timeScale);
        if (scene == "game")
        {
            // Tasks are indexed from 0, so level n uses tasks[n - 1].
            Assert.Same(Game.taskController.tasks[level - 1], Game.taskController.currentTask);
            Assert.DoesNotContain("RewardText", Screen);
        }

        NewRun(GameRegime.Mission, 1);
        // The raised highest level survives into a new run without a Save click, while gold is
        // back at 300.
        Assert.Equal(5, PlayerData.highestLevel);
        Assert.Equal(300, PlayerData.Gold);
    }

    [Fact]
    public void OnlyTheTasksItemCompletesItAndOnlyOnce()
    {
        NewRun(GameRegime.Mission, 4);
        PlayerData.highestLevel = 4;
        PlayerData.Durability = 50;
        Run("touch Traktor Repairing", "click InteractionRepairButton");
        // Repair costs 100 but is not this level's task, so no reward shows.
        Assert.Equal(200, PlayerData.Gold);
        Assert.DoesNotContain("RewardText", Screen);

        Refuel();
        Assert.Contains("text RewardText: 100", Screen);
        // The refuel's cost of 100 and its reward of 100 cancel out.
        Assert.Equal(200, PlayerData.Gold);

        Refuel();
        // A second refuel costs another 100 with no reward, and the highest level is raised no
        // further.
        Assert.Equal(100, PlayerData.Gold);
        Assert.Equal(5, PlayerData.highestLevel);
    }

    [Fact]
    public void FreeRideTasksEachShowTheirMenuPayAndTheNextFollows()
    {
        NewRun(GameRegime.Free);
        Run("touch Traktor Shop", "click ShopButton");
        int gold = PlayerData.Gold;
        Run("click BuyFeed");
        Assert.Contains("text TaskRewardText: 100", Screen);
        // In free ride the first task pays 100 on buying feed, so gold moves by -50 + 100.
        Assert.Equal(gold - 50 + 100, PlayerData.Gold);
        Run("click Continue");
        Assert.DoesNotContain("TaskRewardText", Screen);
        Assert.Equal(1, Time.timeScale);

        Run("click CloseShop", "wait 12", "send GameManager ChooseCar Harvester", "touch Header \"cell *\"",
            "send GameManager ChooseCar Traktor", "click ChooseNextCar", "touch Baler cell_for*", "touch tuk* MixerUploadArea");
        // Each task shows its reward menu in turn: the bale-to-mixer task pays 120 and the milk
        // task 200.
        Assert.Contains("text TaskRewardText: 120", Screen);
        Run("click Continue", "send GameManager ChooseCar MilkTruck", "wait 10", "touch MilkTruck MilkStaion",
            "part MilkTruck MilkStaion", "touch MilkTruck DairyFactory");
        Assert.Contains("text TaskRewardText: 200", Screen);
    }

    [Fact]
    public void ClassroomHighlightsOnlyTheStationsOfTheTasksItem()
    {
        NewRun(GameRegime.Classroom, 2);
        Run("wait 0.1");
        var lit = Host.Objects.Select(o => o.GetComponent<CarInteraction>()).Where(i => i != null && i.transform.Find("Highlight").gameObject.activeSelf);
        // Sorting makes the check independent of order but needs Shop to sort before UnloadingArea
        // in CarEvents; each object with a CarInteraction must have a Highlight child, or Find
        // gives null and the query throws.
        Assert.Equal(new[] { CarEvents.Shop, CarEvents.UnloadingArea }, lit.Select(i => i.carStat).OrderBy(e => e));
    }
}
