using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameModeTests
{
    class HallMode : GameMode { }

    class TableMode : GameMode { }

    // The old mode lives until the end of the frame; the new one then carries on, across scene loads too.
    [Fact]
    public void ChangingModeReplacesTheOldOneAtTheEndOfTheFrame()
    {
        var host = new Host(Path.Combine(Path.GetTempPath(), "game-tests", "modes"));
        var hall = GameMode.ChangeGameMode<HallMode>();
        var table = GameMode.ChangeGameMode<TableMode>();
        Assert.True(hall);
        Assert.Same(table, GameMode.currentMode);
        SceneManager.LoadScene("Empty");
        host.Do("wait 0");
        Assert.False(hall);
        Assert.True(table);
    }
}
