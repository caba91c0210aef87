/*
 * Starts a fresh game, then checks that the main window is active showing level one, that a
 * customer appears after a wait, and that no exception was logged.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameLaunchOpensTheMainWindowAndTheQueue()
    {
        World.Start();
        Assert.True(BaseWindowWrapper<MainWindow>.Instance.gameObject.activeInHierarchy);
        Assert.Equal("Lv 1", Program.Find("MainWindow/top/TxtLevel").GetComponent<UnityEngine.UI.Text>().text);
        Program.Wait(1);
        Assert.NotNull(Object.FindObjectOfType<CustomerView>());
        // Log holds all console output captured since the reset.
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }
}
