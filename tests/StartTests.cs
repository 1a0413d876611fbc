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
        Run("part Traktor Refilling");
        Assert.DoesNotContain("InteractionButton", Screen);
    }
}
