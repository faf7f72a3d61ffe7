/*
 * Drives whole matches through menu clicks and script lines, writing jump distances straight into
 * the scores instead of flying them. The tests also touch trigger zones by name and wait scripted
 * seconds to check timed UI. The tests cover tournament rounds and hills, the start signal, the
 * record popup, the HS zone, tutorial restarts, pausing, and restart and menu returns.
 */
using System.Linq;
using Photon.Pun;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// The AI count is set after the slider, because moving PlayersSlider recomputes
    /// GameManager.AIPlayersNumber (3 humans give 47 AI in PlayersTests). Setting it first would be
    /// overwritten.
    /// </summary>
    static void StartGame(string mode, int humans, int ai, params int[] hills)
    {
        Run("click PlayButton", "click " + mode);
        Run(hills.Select(h => "click HillButton#" + h).ToArray());
        Run("click StagePanel/PlayButton", "set PlayersSlider Slider.value " + humans, "set - GameManager.AIPlayersNumber " + ai, "click StartButton");
    }

    static GameManager Game => GameManager.Instance;

    /// <summary>
    /// The distance goes into Distance1 on a first jump and into Distance2 otherwise. Next is then
    /// clicked on the player panel and on the score panel, which must be open between the two
    /// clicks.
    /// </summary>
    static void Jump(float distance)
    {
        var score = Game.Scores[Game.CurrentPlayer];
        if (Game.FirstJump) score.Distance1 = distance;
        else score.Distance2 = distance;
        Run("call PlayerPanel GameObject.SetActive true", "click PlayerPanel/NextButton");
        Assert.True(CanvasManager.Instance.ScorePanel.activeSelf);
        Run("click ScorePanel/NextButton");
    }

    [Fact]
    public void ATournamentGoesRoundToRoundAndHillToHillWithItsTable()
    {
        // With 2 humans on hills 1 and 2, jumps go player 0 then player 1 in round one, then
        // player 0 and player 1 in round two. After four jumps the hill ends, and the tournament
        // table names the next hill.
        StartGame("TournamentButton", 2, 0, 1, 2);
        var second = GameManager.Stages[1];
        Jump(100);
        Assert.Equal((1, true), (Game.CurrentPlayer, Game.FirstJump));
        Jump(90);
        Assert.Equal((0, false), (Game.CurrentPlayer, Game.FirstJump));
        Jump(101);
        Jump(95);
        Assert.True(CanvasManager.Instance.TournamentScorePanel.activeSelf);
        Assert.Equal($"Next hill: {TranslationEngine.Instance.Trans[second.StageName]} K-{second.KPoint}", Get<Text>("NextHillText").text);

        // Moving to the next hill resets both distances of every score to -1 and restarts at
        // player 0 on a first jump. The last hill shows an empty next-hill text, and a further
        // click returns to the main menu.
        Run("click NextStageButton");
        Assert.Equal((1, true, 0), (GameManager.StageId, Game.FirstJump, Game.CurrentPlayer));
        Assert.All(Game.Scores, e => Assert.Equal((-1f, -1f), (e.Distance1, e.Distance2)));
        Jump(100); Jump(100); Jump(100); Jump(100);
        Assert.Equal("", Get<Text>("NextHillText").text);
        Run("click NextStageButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheGetReadySignalRuns()
    {
        // The signal reads "Get ready!" when its text turns on, "Go!" after 2 s, and the text is
        // hidden after one more second.
        StartGame("NormalButton", 1, 1, 1);
        Run("call PlayerMoveText GameObject.SetActive true");
        Assert.Equal(("Get ready!", "SignallerAnim"), (Get<Text>("PlayerMoveText").text, Get<Animator>("Signaller").State));
        Wait(2f);
        Assert.Equal("Go!", Get<Text>("PlayerMoveText").text);
        Wait(1f);
        Assert.False(Find("PlayerMoveText").activeSelf);
    }

    [Fact]
    public void ALandingPastTheRecordShowsThePopupForThreeSeconds()
    {
        // The saved record for hill 2 is 120, so landing at 125 beats it. The popup appears
        // between 0.7 s and 1.0 s and is still shown at 3.8 s. It is gone by 4.2 s.
        StartGame("NormalButton", 1, 0, 2);
        SaveManager.Set("HighscoreDistancesnow-ridge 120", 120.0);
        var popup = CanvasManager.Instance.winPopup;
        PlayerController.Instance.ActualState = PlayerController.State.Landing;
        PlayerController.Instance.finalDistance = 125f;
        Run("touch Player RespawnZone", "touch Player FinishZone");
        Wait(0.7f);
        Assert.False(popup.activeSelf);
        Wait(0.3f);
        Assert.True(popup.activeSelf);
        Wait(2.8f);
        Assert.True(popup.activeSelf);
        Wait(0.4f);
        Assert.False(popup.activeSelf);

        // A 110 landing stays below the 120 record, so no popup shows.
        PlayerController.Instance.finalDistance = 110f;
        Run("touch Player RespawnZone", "touch Player FinishZone");
        Wait(1.5f);
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void TrainingSkipsRecords()
    {
        // Even 300 m in training opens no popup.
        Run("click TrainingButton", "click HillButton#2", "click StagePanel/PlayButton");
        PlayerController.Instance.ActualState = PlayerController.State.Landing;
        PlayerController.Instance.finalDistance = 300f;
        Run("touch Player RespawnZone", "touch Player FinishZone");
        Wait(1.5f);
        Assert.False(CanvasManager.Instance.winPopup.activeSelf);
    }

    [Fact]
    public void TheHSZonePlaysTheBadJumpOnceAndSetsFlying()
    {
        // In the Landing state the HS zone plays no animation. From Sliding, it switches to Flying
        // in the HS zone and plays the bad-jump animations.
        StartGame("NormalButton", 1, 0, 6);
        PlayerController.Instance.ActualState = PlayerController.State.Landing;
        Run("touch HSZone Player");
        Assert.Null(Get<Animator>("JumperModel").State);

        PlayerController.Instance.ActualState = PlayerController.State.Sliding;
        Run("touch HSZone Player");
        Assert.Equal(PlayerController.State.Flying, PlayerController.Instance.ActualState);
        Assert.Equal(PlayerController.Zone.HS, PlayerController.Instance.PlayerZone);
        Assert.Equal(("Bad Fly", "JumpSummer"), (Get<Animator>("JumperModel").State, Get<Animator>("JumpEffects").State));
    }

    [Fact]
    public void ABadJumpInATutorialShowsTheLastPanelAndRestartsIt()
    {
        // A bad jump in the tutorial reparents the hill effect under EffectPoint and swaps the
        // tutorial panel for the end panel. The scene reloads only between 2.5 s and 3.1 s later,
        // bringing back the tutorial panel.
        Run("click NormalTutorialButton", "click StartButton");
        Assert.Equal("Press the jump button at the end of the ramp", Get<Text>("TutorialText").text);
        var loads = Engine.SceneLoads;
        Run("touch HSZone Player");
        Assert.Equal(("HillWinterJump", "EffectPoint"), (Get<Animator>("HillEffects").State, Find("HillEffects").transform.parent.name));
        Assert.True(Find("TutorialEndPanel").activeSelf && !Find("Tutorial").activeSelf);
        Wait(2.5f);
        Assert.Equal(loads, Engine.SceneLoads);
        Wait(0.6f);
        Assert.Equal(loads + 1, Engine.SceneLoads);
        Assert.True(Find("Tutorial").activeSelf && !Find("TutorialEndPanel").activeSelf);
    }

    [Fact]
    public void PausingStopsTimeInputAndSoundAndResumingRestoresThem()
    {
        // Pausing sets timeScale to 0, disables the Default input map, mutes the source and
        // selects ResumeButton. Resuming brings back 1, the map and the 0.8 volume.
        StartGame("NormalButton", 1, 0, 1);
        var maps = ReInput.players.GetPlayer(0).controllers.maps;
        var source = PlayerController.Instance.GetComponent<AudioSource>();
        source.volume = 0.8f;
        Run("click PauseButton", "wait 0.1");
        Assert.Equal((0f, false, 0f), (Time.timeScale, maps.IsEnabled("Default"), source.volume));
        Assert.Equal("ResumeButton", EventSystem.current.currentSelectedGameObject.name);

        Run("click ResumeButton");
        Assert.Equal((1f, true, 0.8f), (Time.timeScale, maps.IsEnabled("Default"), source.volume));
    }

    [Fact]
    public void RestartReloadsOfflineOnlyAndBackToMenuRestoresTheLastMode()
    {
        StartGame("NormalButton", 1, 0, 1);
        var loads = Engine.SceneLoads;
        // With OfflineMode false, Restart loads no scene. With OfflineMode true, it loads one.
        Run("set - PhotonNetwork.OfflineMode false", "click PauseButton", "click RestartButton");
        Assert.Equal(loads, Engine.SceneLoads);
        Run("set - PhotonNetwork.OfflineMode true", "click RestartButton");
        Assert.Equal(loads + 1, Engine.SceneLoads);

        // While LastMode is set, Menu reloads Game with the saved tournament settings and clears
        // LastMode to "". The next Menu then goes to the main menu.
        GameManager.LastMode = "Tournament";
        (GameManager.LastAI, GameManager.LastPlayers, GameManager.LastStages) = (5, 2, GameManager.Stages.ToList());
        Run("click PauseButton", "click MenuButton");
        Assert.Equal(("Game", true, 2, 5, ""), (SceneManager.GetActiveScene().name, GameManager.Tournament, GameManager.PlayersNumber, GameManager.AIPlayersNumber, GameManager.LastMode));
        Run("click PauseButton", "click MenuButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
