using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void PlayOpensMaingameMenuReturnsToIntroAndQuitEnds()
    {
        Game.Start();
        Assert.StartsWith("maingame:", Game.Command("play"));
        Assert.True(GlobalStorage.DoPeopleCalculations);
        Assert.StartsWith("intro:", Game.Command("menu"));
        Game.Command("quit");
        Assert.True(Application.quitCalled);
    }
}
