/*
 * Loads scene 0 on a reset engine and steps it in 0.1 s frames, at most ten, for as long as scene
 * 0 stays active, recording the bar's fill after each frame. The test expects the main menu to
 * follow, the fills to reach 0.9 without ever falling, and the destroyed bar to compare equal to
 * null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void LoadingFillsTheBarThenSwitchesToTheMenu()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        var bar = Get<Image>("LoadingBar");
        var fills = new System.Collections.Generic.List<float>();
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().buildIndex == 0; i++)
        {
            Engine.Frame(0.1f);
            fills.Add(bar.fillAmount);
        }

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains(0.9f, fills);
        Assert.Equal(fills, System.Linq.Enumerable.OrderBy(fills, f => f));
        Assert.True(bar == null);
    }
}
