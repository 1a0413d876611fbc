/*
 * Checks what a fresh run shows and how typed commands report mistakes. Each test calls NewRun
 * from TestGame to reset the engine and the player's statics and start the scene in a regime. It
 * then types commands through Run and reads the rendered GUI as text through Screen.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : TestGame
{
    [Theory]
    [InlineData(GameRegime.Mission)]
    [InlineData(GameRegime.Free)]
    [InlineData(GameRegime.Classroom)]
    public void EachRegimeStartsWithItsGui(GameRegime regime)
    {
        NewRun(regime);
        string screen = Screen;
        // NewRun sets Gold to 300 and Fuel and Durability to 100, so every regime's HUD must show
        // exactly these values.
        Assert.Contains("text MoneyText: 300", screen);
        Assert.Contains("text FuelText: 100%", screen);
        Assert.Contains("text BreakingText: 100%", screen);
    }

    [Fact]
    public void RefillStationWithFullTankSaysNoNeed()
    {
        NewRun(GameRegime.Free);
        Run("touch Traktor Refilling");
        Assert.Contains("You don't need to refill", Screen);
        // Parting leaves the station's trigger, which must also take its interaction button off
        // the screen.
        Run("part Traktor Refilling");
        Assert.DoesNotContain("InteractionButton", Screen);
    }

    [Fact]
    public void TypedMistakesSayWhatIsWrongAndTheNextCommandRuns()
    {
        NewRun(GameRegime.Free);
        // Every malformed or unknown line must end with the help text, and the loop keeps going,
        // so one bad line never stops the next.
        foreach (string line in new[] { "wait abc", "wait", "touch Traktor", "crash Traktor", "drive", "send GameManager ChooseCar Nothing" })
            Assert.EndsWith(Commands.Help + "\n", Run(line));
        Assert.Equal("drive: x is not a number\n" + Commands.Help + "\n", Run("drive x"));
        // A valid command typed after the mistakes still takes effect: the player transform
        // becomes the Harvester's.
        Run("send GameManager ChooseCar Harvester");
        Assert.Same(Find("Harvester").transform, Game.playerTransform);

        // Main writes its usage text to Console.Out, so output is captured in a StringWriter and
        // the old writer is put back before checking.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Assert.Equal(1, Program.Main(new[] { "Freee" }));
        Assert.Equal(1, Program.Main(new[] { "Mission", "x" }));
        Console.SetOut(console);
        Assert.Contains("no regime Freee\nusage:", output.ToString());
        Assert.Contains("x is not a level\nusage:", output.ToString());
    }

    [Fact]
    public void ShowAndScreenTellWhatThePlayerWouldSee()
    {
        NewRun(GameRegime.Free);
        Run("click Light", "click TowButton", "touch TowTipLeft UAZ", "touch TowTipRight UAZ", "click AttachCar", "touch Traktor Forest");
        Assert.Contains("button AttachCar: DETACH", Screen);
        Run("send GameManager ChooseCar JCB", "wait 1", "click JCBButton", "wait 10.1");
        // Run concatenates each line's output, so world holds one line per shown object.
        string world = Run("show NearLights", "show CarHand", "show Music", "show PlayerJCB", "show JCBParticles", "show Tuk");
        Assert.Contains("HeadLights/NearLights active (0.00, 0.00, 0.00)\n", world);
        Assert.Contains("TowTruck/CarHand active (-50.00, 0.00, -54.00) joint holds UAZ\n", world);
        Assert.Contains("Music active (0.00, 0.00, 0.00) clip forest playing\n", world);
        Assert.Contains("JCB/PlayerJCB active (40.00, 0.00, 0.00) animator: up\n", world);
        Assert.Contains("JCB/JCBParticles active (40.00, 0.00, 0.00) particles playing\n", world);
        Assert.Contains("Prefabs/Tuk inactive (0.00, 0.00, 0.00)\n", world);
    }
}
