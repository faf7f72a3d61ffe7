/*
 * Checks the main menu's flows through script lines: the game modes and the hills they pick,
 * players and AI settings, panel and scene switches, and the campaign popup and achievement, with
 * Play counts written into stages directly. It also checks the profile and hill texts built from
 * values written with save lines. Each class starts from the fresh game and save folder set up by
 * GameTest.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the stage behind the n-th hill button under HillSelect.
    /// </summary>
    static Stage Hill(int n) => Get<StageButton>("HillSelect/HillButton#" + n).Stage;

    [Fact]
    public void ATournamentLoadsGameWithItsPickedHillsEachPlayedOnceMore()
    {
        // Hills 1, 6 and 11 are picked, and the first is marked as played 4 times. Starting must
        // put exactly these stages in GameManager.Stages and add one play to each, giving 5, 1 and
        // 1.
        Run("click PlayButton", "click TournamentButton");
        Assert.True(GameManager.Tournament);
        Run("click HillButton#1", "click HillButton#6", "click HillButton#11");
        var picked = new[] { Hill(1), Hill(6), Hill(11) };
        Assert.Equal(new[] { "frost-valley", "green-meadow", "crystal-cave" }, picked.Select(e => e.StageName));
        picked[0].Played = 4;

        Run("click StagePanel/PlayButton", "click StartButton");

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(picked.OrderBy(e => e.StageName), GameManager.Stages.OrderBy(e => e.StageName));
        Assert.Equal(new[] { 5, 1, 1 }, picked.Select(e => e.Played));

        // Going back to the menu clears the tournament flag and the stage list.
        Run("load MainMenu");
        Assert.False(GameManager.Tournament);
        Assert.Empty(GameManager.Stages);
    }

    [Fact]
    public void TrainingStartsAtOnceWithOneHuman()
    {
        Run("click TrainingButton", "click HillButton#2", "click StagePanel/PlayButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager.PlayersNumber);
        Assert.Single(GameManager.Instance.Scores);
    }

    [Fact]
    public void OtherModesOpenThePlayPanelAndTheDemoStartsWith49AI()
    {
        // In Normal mode the stage panel leads to the player panel instead of starting. The demo
        // starts at once with 50 jumpers, 49 of them AI.
        Run("click PlayButton", "click NormalButton", "click HillButton#3", "click StagePanel/PlayButton");
        Assert.True(Find("PlayPanel").activeSelf);
        Assert.False(Find("StagePanel").activeSelf);

        Run("load MainMenu", "click DemoButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(50, GameManager.Instance.Scores.Count);
        Assert.Equal(49, GameManager.Instance.Scores.Count(e => e.AI));
    }

    [Fact]
    public void PanelsAndScenesSwitch()
    {
        Run("click OptionsButton");
        Assert.True(Find("OptionsPanel").activeSelf && Find("GraphicsOptions").activeSelf && !Find("MainPanel").activeSelf);
        Run("click OptionsPanel/BackButton");
        Assert.True(Find("MainPanel").activeSelf && !Find("OptionsPanel").activeSelf);

        Run("click PlayerConfigButton");
        Assert.True(Find("PlayerConfig").activeSelf && !Find("MainPanel").activeSelf);
        Run("click PlayerConfig/BackButton");
        Assert.True(Find("MainPanel").activeSelf && !Find("PlayerConfig").activeSelf);

        Run("click CreditsButton");
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        Run("click BackButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Run("click ExitButton");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TheCampaignPopupShowsOnceWhenEveryHillIsPassed()
    {
        // With every stage but the first passed, no popup shows. Passing the first shows it on the
        // next menu load, and the load after that hides it again, so it shows only once.
        foreach (var stage in CampaignHolder.Instance.CampaignStages.Skip(1))
            SaveManager.Set("Passed" + stage.StageName + " " + stage.KPoint, true);
        Run("load MainMenu");
        Assert.False(Find("CampaignPopup").activeSelf);

        var first = CampaignHolder.Instance.CampaignStages[0];
        SaveManager.Set("Passed" + first.StageName + " " + first.KPoint, true);
        Run("load MainMenu");
        Assert.True(Find("CampaignPopup").activeSelf);
        Run("load MainMenu");
        Assert.False(Find("CampaignPopup").activeSelf);
    }

    [Fact]
    public void PlayingTheLastUnplayedHillUnlocksTheAllHillsAchievement()
    {
        // All stages but the first get one play. Hill 2 alone leaves the achievement locked, and
        // playing hill 1, the one left unplayed, unlocks it.
        foreach (var hill in CampaignHolder.Instance.CampaignStages.Skip(1))
            hill.Played = 1;
        Run("click TrainingButton", "click HillButton#2", "click StagePanel/PlayButton");
        Assert.False(SaveManager.Get(Achievement.AllHills, false));

        Run("load MainMenu", "click TrainingButton", "click HillButton#1", "click StagePanel/PlayButton");
        Assert.True(SaveManager.Get(Achievement.AllHills, false));
    }

    [Fact]
    public void ComingBackFromAGameCanOpenHillSelect()
    {
        // The score panel's hill-select button returns to the menu with the stage panel open and
        // clears NextButton.HillSelect.
        Run("click TrainingButton", "click HillButton#1", "click StagePanel/PlayButton", "call ScorePanel GameObject.SetActive true", "click HillSelectButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Find("StagePanel").activeSelf && !Find("MainPanel").activeSelf);
        Assert.False(NextButton.HillSelect);
    }
}

public class PlayersTests : GameTest
{
    [Fact]
    public void TheSliderSplitsTheJumpersBetweenHumansAndAI()
    {
        // The total is 50 in Normal mode: 3 humans leave 47 AI. The Difficulty dropdown's value 2
        // becomes AIDifficulty 2.
        Run("click PlayButton", "click NormalButton", "click HillButton#1", "click StagePanel/PlayButton", "set PlayersSlider Slider.value 3");
        Assert.Equal((3, 47), (GameManager.PlayersNumber, GameManager.AIPlayersNumber));
        Assert.Equal("Players: 3", Get<Text>("PlayersText").text);
        Assert.Equal("AI players: 47", Get<Text>("AIPlayersText").text);
        Run("call Difficulty Dropdown.value 2");
        Assert.Equal(2, GameManager.AIDifficulty);

        // Full Weekend totals 75, starting at 1 human, 74 AI and difficulty 0. 3 humans leave 72
        // AI.
        Run("load MainMenu", "click PlayButton", "click FullWeekendButton", "click HillButton#1", "click StagePanel/PlayButton");
        Assert.Equal((1, 74, 0), (GameManager.PlayersNumber, GameManager.AIPlayersNumber, GameManager.AIDifficulty));
        Run("set PlayersSlider Slider.value 3");
        Assert.Equal((3, 72), (GameManager.PlayersNumber, GameManager.AIPlayersNumber));
    }
}

public class ProfileTests : GameTest
{
    /// <summary>
    /// Finds the Text named name among the button's children.
    /// </summary>
    static Text Label(string button, string name) => Find(button).GetComponentsInChildren<Text>().First(e => e.name == name);

    [Fact]
    public void TheProfileAndHillPanelsShowSavedRecords()
    {
        // save lines write a typed value under a key. Ada is saved as Player1Name, and the hill's
        // holder entry is 1, so the record shows as set by Ada.
        Run("save winMatches int 12", "save LongestJump double 142.25", "save \"HighscoreDistancesnow-ridge 120\" double 131.5",
            "save \"HighscoreNamesnow-ridge 120\" int 1", "save Player1Name string Ada", "load MainMenu");
        // The saved 142.25 is expected to show as 142.2 with one decimal. No stage has plays, so
        // the favourite hill is None.
        Assert.Equal("Longest jump: 142.2 m", Get<Text>("Profile/LongestJump").text);
        Assert.Equal("Won matches: 12", Get<Text>("Profile/WonMatches").text);
        Assert.Equal("Favourite hill: None", Get<Text>("Profile/FavouriteHill").text);
        Assert.Contains("Snow Ridge K-120 m - record: 131.5 m", Get<Text>("RandomRecord").text);
        Assert.EndsWith("Set by Ada", Get<Text>("RandomRecord").text);

        Run("click PlayButton", "click NormalButton");
        Assert.Equal("Snow Ridge K-120m", Label("HillButton#2", "HillName").text);
        Assert.Equal("Record: 131.5 m", Label("HillButton#2", "Record").text);
        Assert.Equal("Ada", Label("HillButton#2", "NameOfHolder").text);
        Assert.Equal("No record", Label("HillButton#1", "Record").text);
        Assert.Equal("", Label("HillButton#1", "NameOfHolder").text);

        // The record text in the game is read after a 0.1 s wait.
        Run("click HillButton#2", "click StagePanel/PlayButton", "click StartButton", "wait 0.1");
        Assert.Equal("Record: 131.5 m", Get<Text>("RecordText").text);
    }

    [Fact]
    public void TheFavouriteHillIsTheMostPlayedAndTiesGoToTheFirst()
    {
        // Summer stages 3 and 1 both have 2 plays, and the earlier one, stage 1 (Sun Hill), wins
        // the tie.
        var hills = StageHolder.Instance.SummerStages;
        hills[3].Played = 2;
        hills[1].Played = 2;
        Run("wait 0.1");
        Assert.Equal("Favourite hill: Sun Hill", Get<Text>("Profile/FavouriteHill").text);
    }
}
