/*
 * Checks vehicle fuel and wear, rescue, car switching, towing, mission crash penalties, the JCB
 * boom, stations, popups, windows, the garage, shop and pause, fog and cows. Each test starts a
 * fresh Free or Mission run through NewRun and types commands with Run. It forces states by
 * assigning PlayerData statics directly, then checks the Screen text or components found by name.
 * The helpers read a position, the Timer's residualTime, the name of the clip that is playing, and
 * the active popup clones in Host.Objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> Issue 7 (vehicles, towing) and issue 8 (interface and services) </summary>
public class VehicleAndServiceTests : TestGame
{
    static Vector3 At(string name) => Find(name).transform.position;
    static float TimeLeft => Get<Timer>("Timer").residualTime;
    /// <summary>
    /// Asserts that the source is playing before returning its clip, so a stopped source fails
    /// instead of reporting an old clip.
    /// </summary>
    static string Clip(string source)
    {
        Assert.True(Get<AudioSource>(source).isPlaying);
        return Get<AudioSource>(source).clip.name;
    }
    /// <summary>
    /// Only active clones count, so hidden popups waiting in the pool are left out.
    /// </summary>
    static GameObject[] Popups => Host.Objects.Where(o => o.activeInHierarchy && o.name == "Popup(Clone)").ToArray();

    [Fact]
    public void DrivingUsesFuelAndWearUntilTheEngineStopsAndTheStationsStartItAgain()
    {
        NewRun(GameRegime.Free);
        Run("drive 5", "wait 3");
        Assert.True(PlayerData.Fuel < 100 && PlayerData.Durability < 100 && At("Traktor").z > 10);
        Run("touch Traktor Repairing");
        Assert.Contains("text PopupInfoText: You don't need to repair", Screen);
        // Fuel is assigned directly and the wait then gives the scene time to show the new value
        // and its warning.
        PlayerData.Fuel = 70;
        Run("wait 3.1");
        Assert.Contains("text FuelText: 70%", Screen);
        Assert.Contains("text PopupInfoText: You need to refill your vehicle", Screen);
        PlayerData.Fuel = 1;
        // Checked straight after the assignment, with no wait in between.
        Assert.Contains("text PopupInfoText: YOU OUT OF FUEL\\n CALL RESCUE", Screen);
        float z = At("Traktor").z;
        // The drive input is still held, yet z must not change while the tank is near empty.
        Run("wait 1");
        Assert.Equal(z, At("Traktor").z);
        Run("touch Traktor Refilling", "click InteractionButton", "wait 1");
        Assert.True(At("Traktor").z > z);
        Assert.Contains("text FuelText: 100%", Screen);
        // The refill costs 100 here: gold goes from 300 to 200, and the tractor moves again.
        Assert.Contains("text MoneyText: 200", Screen);

        PlayerData.Durability = 70;
        Run("wait 3.1");
        Assert.Contains("text BreakingText: 70%", Screen);
        Assert.Contains("text PopupInfoText: You need to repair your vehicle", Screen);
        PlayerData.Durability = 5;
        Assert.Contains("text PopupInfoText: YOU BROKE\\n CALL RESCUE", Screen);
        Assert.False(Get<RCCCarControllerV2>("Traktor").engineRunning);
        // Leaves the refilling station first and then enters the repairing one; the repair costs
        // another 100, from 200 to 100.
        Run("part Traktor Repairing", "touch Traktor Repairing", "click InteractionRepairButton");
        Assert.True(Get<RCCCarControllerV2>("Traktor").engineRunning);
        Assert.Contains("text BreakingText: 100%", Screen);
        Assert.Contains("text MoneyText: 100", Screen);

        PlayerData.Gold = 99;
        PlayerData.Fuel = 70;
        Run("part Traktor Refilling", "touch Traktor Refilling");
        // 99 gold is one short of the 100 a refill costs in this test, so the button shows but is
        // disabled.
        Assert.Contains("button InteractionButton: Refill (disabled)", Screen);
    }

    [Fact]
    public void CarChangesLeaveOneFuelLoop()
    {
        NewRun(GameRegime.Free);
        // Six clicks bring the choice back to Traktor.
        Run("click ChooseNextCar", "click ChooseNextCar", "click ChooseNextCar", "click ChooseNextCar", "click ChooseNextCar", "click ChooseNextCar");
        Assert.Equal("Traktor", Game.playerCar.name);
        Run("drive 1", "wait 50");
        // Driving 50 seconds costs 0.1 fuel. If each car change had left a loop running, the drop
        // would be a multiple of this.
        Assert.Equal(99.9f, PlayerData.Fuel, 0.01f);
    }

    [Fact]
    public void RescueGoesToTheClosestPointOrToFuelWhenEmptyOrToRepairWhenBroken()
    {
        NewRun(GameRegime.Free);
        Run("click Rescue");
        Assert.Equal(At("FarmPoint"), At("Traktor"));
        PlayerData.Fuel = 1;
        Run("click Rescue");
        Assert.Equal(At("FuelPoint"), At("Traktor"));
        // Fuel is restored first, so only the broken state decides the third rescue.
        PlayerData.Fuel = 100;
        PlayerData.Durability = 5;
        Run("click Rescue");
        Assert.Equal(At("RepairPoint"), At("Traktor"));
    }

    [Fact]
    public void EachChosenCarHasItsGuiFuelLightsAndSteering()
    {
        NewRun(GameRegime.Free);
        PlayerData.Fuel = 50;
        Run("send GameManager ChooseCar Harvester");
        Assert.Contains("text HarvesterGUIContainer: 0", Screen);
        // The Harvester shows its own full tank, and choosing Traktor again later shows its 50%,
        // so fuel is kept per car.
        Assert.Contains("text FuelText: 100%", Screen);

        HeadLights lights = Find("Harvester").GetComponentInChildren<HeadLights>();
        // Each click moves the lights one step: off, then near, then far, then off again, with the
        // matching icon active.
        Run("click Light");
        Assert.True(lights.nearLights.activeSelf && Find("LightNear") && !Find("LightOff"));
        Run("click Light");
        Assert.True(lights.farLights.activeSelf && !lights.nearLights.activeSelf && Find("LightFar"));
        Run("click Light");
        Assert.True(!lights.farLights.activeSelf && Find("LightOff") && !Find("LightFar"));

        var rcc = Get<RCCCarControllerV2>("Harvester");
        // Type 1 steers by wheel, 2 by accelerometer, and 3 by neither.
        Run("send GameManager SetStereringType 1");
        Assert.True(rcc.steeringWheelControl && !rcc.useAccelerometerForSteer);
        Run("send GameManager SetStereringType 2");
        Assert.True(!rcc.steeringWheelControl && rcc.useAccelerometerForSteer);
        Run("send GameManager SetStereringType 3");
        Assert.True(!rcc.steeringWheelControl && !rcc.useAccelerometerForSteer);

        Run("click ChooseNextCar");
        Assert.Equal("JCB", Game.playerCar.name);
        Assert.Contains("button JCBButton", Screen);
        Assert.DoesNotContain("HarvesterGUIContainer", Screen);
        Run("send GameManager ChooseCar Traktor");
        Assert.Contains("text FuelText: 50%", Screen);
    }

    [Fact]
    public void AttachCouplesTheCarAndTheDashboardTowSwitchDecouplesIt()
    {
        NewRun(GameRegime.Free);
        // The short wait lets the coupling take effect before the joint is inspected.
        Run("click TowButton", "touch TowTipLeft UAZ", "touch TowTipRight UAZ", "click AttachCar", "wait 0.1");
        var joint = Get<ConfigurableJoint>("CarHand");
        Assert.Same(Get<Rigidbody>("UAZ"), joint.connectedBody);
        Assert.Equal(EvacuationState.Coupled, Get<CarEvacuation>("UAZ").state);
        Assert.False(Get<Rigidbody>("UAZ").isKinematic);
        Assert.Equal("DETACH", Get<Text>("AttachCarText").text);

        Run("click TowButton", "wait 0.1");
        // The destroyed joint is compared with Unity's == to null, because the C# reference itself
        // is not null.
        Assert.True(joint == null);
        Assert.Equal(EvacuationState.Decoupled, Get<CarEvacuation>("UAZ").state);
        Assert.True(Get<Rigidbody>("UAZ").isKinematic);
        Assert.Equal("ATTACH", Get<Text>("AttachCarText").text);
    }

    [Fact]
    public void HardCrashesCostTimeUntilTheTimerEndsTheGameWithTheLoseScreen()
    {
        NewRun(GameRegime.Mission);
        Run("crash TowTruck 8");
        // A Mission timer starts at 120 and a crash at speed 8 takes off 30, leaving 90 minus
        // elapsed time.
        Assert.Equal(90 - Time.time, TimeLeft, 2);
        Assert.Contains("text Popup(Clone): -30 sec", Screen);
        // Each wait of 5.1 seconds is past the five-second window, so every crash costs 30. After
        // three crashes about 30 − 15.3 ≈ 14.7 seconds remain, and the fourth crash ends the game.
        Run("wait 5.1", "crash TowTruck 8", "wait 5.1", "crash TowTruck 8", "wait 5.1");
        Assert.DoesNotContain("button TryAgain", Screen);
        Run("crash TowTruck 8");
        Assert.Contains("button TryAgain", Screen);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("fail", Clip("Sounds"));
    }

    [Fact]
    public void JcbBoomMovesOnlyOnceTheLastMoveIsOverAndItsParticlesStartTenSecondsAfterRaising()
    {
        NewRun(GameRegime.Free);
        var boom = Get<Animator>("PlayerJCB");
        var particles = Get<ParticleSystem>("JCBParticles");
        // The second click comes while the first raise is still running, so it is ignored and the
        // boom stays up.
        Run("send GameManager ChooseCar JCB", "wait 1", "click JCBButton", "click JCBButton");
        Assert.True(boom.GetBool("up"));
        Run("wait 9");
        // Nine seconds after raising there are no particles yet; at ten seconds they are playing.
        Assert.False(particles.isPlaying);
        Run("wait 1");
        Assert.True(particles.isPlaying);
        Run("click JCBButton");
        Assert.False(boom.GetBool("up"));
    }

    [Fact]
    public void StationsShowTheirMessagesAndSwitchTheMusic()
    {
        NewRun(GameRegime.Free);
        foreach (var (station, message) in new[] { ("Garage", "You can’t buy any vehicles right now"),
            ("Train", "You can’t use this object right now."), ("Bakery", "You can’t make any bread right now"),
            ("Grainary", "You can’t store any grain right now"), ("CantBuyField", "You can’t buy this field right now") })
        {
            Run("touch Traktor " + station);
            Assert.Contains("text PopupInfoText: " + message, Screen);
        }
        // After touching every station without leaving any, the industrial music plays; leaving
        // the Grainary switches to farm.
        Assert.Equal("industrial_zones", Clip("Music"));
        Run("part Traktor Grainary");
        Assert.Equal("farm", Clip("Music"));
        Run("touch Traktor Forest");
        Assert.Equal("forest", Clip("Music"));
        Run("touch Traktor Field");
        Assert.Equal("farm", Clip("Music"));
    }

    [Fact]
    public void PopupsShowAtThePlayerAgainAndAgain()
    {
        NewRun(GameRegime.Free);
        // The tractor has moved first, so each popup must follow the player, and three calls in a
        // row give three active clones.
        Run("drive 5", "wait 1", "send GameManager Popup \"-30 sec\"", "send GameManager Popup \"-30 sec\"", "send GameManager Popup \"-30 sec\"");
        Assert.Equal(3, Popups.Length);
        Assert.All(Popups, p => Assert.Equal("-30 sec", p.GetComponent<Text>().text));
        Assert.All(Popups, p => Assert.True(Vector3.Distance(p.transform.position, At("Traktor")) < 1));
    }

    [Fact]
    public void WindowShowsItsMessageAndAnNpcPictureEachTime()
    {
        NewRun(GameRegime.Free);
        Run("send GameManager ShowWindow hello");
        Assert.Contains("text Message: hello", Screen);
        var npc = Get<Image>("NPCImage");
        Assert.Contains(npc.overrideSprite.name, new[] { "farmer", "milkmaid", "driver" });
        // Clearing the sprite and showing the window again proves that each ShowWindow sets a
        // picture anew.
        npc.overrideSprite = null;
        Run("click CloseWindow", "send GameManager ShowWindow again");
        Assert.NotNull(npc.overrideSprite);
    }

    [Fact]
    public void GarageEarnPauseAndPlayerMapButtons()
    {
        NewRun(GameRegime.Free);
        Run("send GameManager SetGarage true", "click GarageButton");
        // GameObject.Find only returns active objects, so this shows the garage menu opened and
        // RCCCanvas hidden.
        Assert.True(Find("GarageMenu") && !Find("RCCCanvas"));

        Run("click Earn");
        // Earn adds 50: 300 becomes 350.
        Assert.Contains("text MoneyText: 350", Screen);
        Run("touch Traktor Shop", "click ShopButton");
        // Gold is read just before ShopEarn, because the shop's total depends on what came before.
        int gold = PlayerData.Gold;
        Run("click ShopEarn");
        Assert.Contains("text ShopMoneyText: " + (gold + 50), Screen);

        Run("click CloseShop", "drive 5", "click Pause", "wait 1");
        // Pause sets timeScale to 0; after Play the held drive input moves the tractor again.
        Assert.Equal(0, Time.timeScale);
        float z = At("Traktor").z;
        Run("click Play", "wait 1");
        Assert.True(At("Traktor").z > z);

        Assert.DoesNotContain("PlayerMap", Screen);
        Run("send GameManager EnableElementsForPlayerGUI true");
        Assert.Contains("button PlayerMap", Screen);
    }

    [Fact]
    public void FogClearsAroundThePlayerAsItDrivesAndTheBotsRun()
    {
        NewRun(GameRegime.Free);
        Assert.True(Find("Bot1") && Find("Bot2"));
        // At start the nearest piece is already cleared; after four seconds of driving piece 2 is
        // gone while piece 3 remains.
        Assert.True(!Find("FogPiece0") && Find("FogPiece2"));
        Run("drive 10", "wait 4");
        Assert.True(!Find("FogPiece2") && Find("FogPiece3"));
    }

    [Fact]
    public void CowsWalkTheirWaypoints()
    {
        NewRun(GameRegime.Free);
        Cow cow = Get<Cow>("Cow1");
        // Straight along z from CowPoint1: on the ground only z tells the two points apart
        Find("CowPoint2").transform.position = new Vector3(150, 0, 30);
        // Forces walking and puts the next change of mind far off, so the cow keeps walking for
        // the whole test.
        cow.state = Cow.State.Walk;
        cow.timethink = 10000;
        Run("wait 13");
        Assert.True(Vector3.Distance(cow.transform.position, At("CowPoint2")) < 3);
        Run("wait 4");
        // Four seconds after reaching CowPoint2 the cow has moved more than 6 away, heading on
        // from it.
        Assert.True(Vector3.Distance(cow.transform.position, At("CowPoint2")) > 6);
    }

    // The rules

    [Fact]
    public void CrashUnderSevenOrASecondWithinFiveSecondsCostsNothing()
    {
        NewRun(GameRegime.Mission);
        // A crash at 6.9, below 7, leaves the full 120.
        Run("crash TowTruck 6.9");
        Assert.Equal(120 - Time.time, TimeLeft, 2);
        // The second crash comes 4.9 seconds after the first, inside the five-second window, so
        // only 30 is lost.
        Run("crash TowTruck 8", "wait 4.9", "crash TowTruck 8");
        Assert.Equal(90 - Time.time, TimeLeft, 2);
    }

    [Fact]
    public void TipsOnTwoCarsNeverCoupleAndAReleasedCarWaitsOutTheCooldown()
    {
        NewRun(GameRegime.Free);
        Run("click TowButton", "touch TowTipLeft UAZ", "touch TowTipRight UAZ", "part TowTipRight UAZ");
        Assert.Contains("AttachCar is disabled", Run("click AttachCar"));
        // With one tip on UAZ and the other on KRAZ, attaching stays disabled and no joint is
        // made.
        Run("touch TowTipRight KRAZ");
        Assert.Contains("AttachCar is disabled", Run("click AttachCar"));
        Assert.Null(Find("CarHand").GetComponent<ConfigurableJoint>());

        // The car is coupled, then released and tow mode turned on again. The next AttachCar falls
        // inside the cooldown, so three seconds later the car is still decoupled, and only the
        // later click couples it.
        Run("touch TowTipRight UAZ", "click AttachCar", "click TowButton", "click TowButton", "click AttachCar", "wait 3");
        Assert.Equal(EvacuationState.Decoupled, Get<CarEvacuation>("UAZ").state);
        Run("click AttachCar");
        Assert.Equal(EvacuationState.Coupled, Get<CarEvacuation>("UAZ").state);
    }

    [Fact]
    public void PopupsHideAfterTheirTimeATimeIndependentOneAlsoWhilePausedAndThePoolReusesThem()
    {
        NewRun(GameRegime.Free);
        Run("touch Traktor Garage", "click Pause", "wait 4");
        // The station message uses game time, so it is still shown after four paused seconds and
        // hides about three seconds after Play.
        Assert.Contains("PopupInfoText", Screen);
        Run("click Play", "wait 3.1");
        Assert.DoesNotContain("PopupInfoText", Screen);
        PlayerData.Fuel = 70;
        Run("wait 3.1", "click Pause", "wait 3.1");
        // The low-fuel warning instead hides during three paused seconds, because it does not
        // depend on game time.
        Assert.DoesNotContain("PopupInfoText", Screen);

        Run("click Play", "send GameManager Popup a", "send GameManager Popup b", "wait 1.6");
        Assert.Empty(Popups);
        Run("send GameManager Popup c");
        // After a and b hide, c reuses a pooled clone, so only two clones exist in all.
        Assert.Equal(2, Host.Objects.Count(o => o.name == "Popup(Clone)"));
    }
}
