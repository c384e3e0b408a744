/*
 * Checks the menu and in-game flow through Host: the Play button's loading bar and scene change,
 * the pause, resume, restart, home and quit buttons, the singleton GameManagerScript, the
 * game-over panel after the player's death, and the periodic ad countdown. Ad counts are read
 * before each act and compared as differences, since adManager.Instance is one static object
 * shared across tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void PlayLoadsTheGameWithTheBarFilledAndAnAdShown()
    {
        Host.Load(0);
        int loads = adManager.Instance.loadCount, shows = adManager.Instance.showCount;
        Host.Run(Host.Frame);
        Transform bar = GameObject.Find("Bar").transform;
        Host.Find<MainMenu>("MainMenu").PlayBtnClick();
        Assert.True(bar.parent.GetComponent<Animation>().isPlaying);
        // At 0.875 after the click the menu scene (0) is still active; by 1.875 scene 1 is, with
        // the bar at 0.9 and one ad loaded and shown.
        Host.Run(0.875f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Run(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0.9f, bar.localScale.x, 4);
        Assert.Equal(loads + 1, adManager.Instance.loadCount);
        Assert.Equal(shows + 1, adManager.Instance.showCount);
    }

    [Fact]
    public void GameButtonsPauseRestartAndLeave()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        GameManagerScript manager = GameManagerScript.instance;
        GameObject pickUpBtn = GameObject.Find("Canvas").transform.GetChild(2).gameObject;
        Assert.False(pickUpBtn.activeSelf);
        manager.TogglePickUpBtn(true);
        Assert.True(pickUpBtn.activeSelf);
        // A second GameManagerScript compares equal to null while the first stays the instance.
        GameManagerScript second = new GameObject("Second").AddComponent<GameManagerScript>();
        Assert.True(second == null);
        Assert.Same(manager, GameManagerScript.instance);

        manager.PauseBtnClick();
        Assert.Equal(0, Time.timeScale);
        manager.ResumeBtnClick();
        Assert.Equal(1, Time.timeScale);
        manager.PauseBtnClick();
        // Restarting from pause puts timeScale back to 1 and reloads scene 1, so the old manager
        // compares equal to null and a new instance takes over.
        manager.ReStartBtnClick();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(manager == null);
        Assert.NotNull(GameManagerScript.instance);
        GameManagerScript.instance.HomeBtnClick();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Host.Load(1);
        GameManagerScript.instance.QuitBtnClick();
        Assert.False(EngineHost.running);
        // EngineHost.running is static, so it is set back after QuitBtnClick cleared it.
        EngineHost.running = true;
    }

    [Fact]
    public void DeathShowsTheGameOverPanelTwoSecondsLater()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        int shows = adManager.Instance.showCount;
        GameObject panel = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
        FPSPlayer player = Host.Find<FPSPlayer>("Player");
        player.ApplyDamage(60);
        // Two hits of 60 exceed the player's 100 hit points; the panel (first Canvas child) is
        // still hidden at 1.75 and shown at 2, with time stopped and one ad shown.
        player.ApplyDamage(60);
        Host.Run(1.75f);
        Assert.False(panel.activeSelf);
        Host.Run(0.25f);
        Assert.True(panel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(shows + 1, adManager.Instance.showCount);
    }

    [Fact]
    public void AdCycleCountsDownThenShowsTheAd()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        int loads = adManager.Instance.loadCount, shows = adManager.Instance.showCount;
        Host.Run(99.875f);
        Assert.Equal(loads, adManager.Instance.loadCount);
        Host.Run(0.125f);
        // The ad loads at 100 after the first frame; the countdown reads 5 at 115 and 4 at 116,
        // and the ad shows between 119.875 and 120.125, leaving the text empty.
        Assert.Equal(loads + 1, adManager.Instance.loadCount);
        Host.Run(15);
        Text adText = Host.Find<Text>("AdText");
        Assert.Equal(" Advertisement will be show in 5", adText.text);
        Host.Run(1);
        Assert.Equal(" Advertisement will be show in 4", adText.text);
        Host.Run(3.875f);
        Assert.Equal(shows, adManager.Instance.showCount);
        Host.Run(0.25f);
        Assert.Equal(shows + 1, adManager.Instance.showCount);
        Assert.Equal(string.Empty, adText.text);
    }
}
