/*
 * Checks what persists and what is restored on start. SaveManager values must survive a load from
 * a copied save file, and missing keys must return their defaults. Achievements are saved locally
 * and reported through SteamUserStats, and the chosen language must hold after a restart.
 */
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ValuesAndAVector3SurviveAFreshLoadOfTheFile()
    {
        SaveManager.Set("Spot", new Vector3(1f, 2f, 3f));
        SaveManager.Set("LongestJump", 131.5);
        // save.dat is copied to a new folder and persistentDataPath is pointed there, so
        // Program.Start reads only what was written to disk.
        var copy = Path.Combine(Application.persistentDataPath, "copy");
        Directory.CreateDirectory(copy);
        File.Copy(Path.Combine(Application.persistentDataPath, "save.dat"), Path.Combine(copy, "save.dat"));
        Application.persistentDataPath = copy;

        Program.Start();
        Run("wait 0.1");

        Assert.Equal(new Vector3(1f, 2f, 3f), SaveManager.Get("Spot", Vector3.zero));
        // The saved 131.5 shows in the profile with one decimal and "m".
        Assert.Equal("Longest jump: 131.5 m", Get<Text>("Profile/LongestJump").text);
    }

    [Fact]
    public void AMissingKeyGivesTheDefault()
    {
        Assert.Equal(7, SaveManager.Get("Nothing", 7));
        Assert.Equal("none", SaveManager.Get("Nothing", "none"));
    }
}

public class AchievementTests : GameTest
{
    [Fact]
    public void AnUnlockIsSavedOnceAndReportedAgainAtTheNextStart()
    {
        // No Steam client: the report throws and is swallowed, the flag is still saved.
        AchievementsManager.UnlockAchievement(Achievement.Record);
        Assert.True(SaveManager.Get(Achievement.Record, false));

        // With Steam marked initialised, unlocking an achievement already saved reports nothing,
        // while a new one is reported once.
        SteamManager.Initialized = true;
        AchievementsManager.UnlockAchievement(Achievement.Record);
        Assert.Empty(SteamUserStats.Achieved);
        AchievementsManager.UnlockAchievement(Achievement.Outfit);
        Assert.Equal(new[] { "ACHIEVEMENT_5" }, SteamUserStats.Achieved);

        // Program.Start reports both saved achievements again, so Outfit's id appears a second
        // time, next to Record's.
        Program.Start();
        Assert.Equal(new[] { "ACHIEVEMENT_5", "ACHIEVEMENT_5", "ACHIEVEMENT_8" }, SteamUserStats.Achieved);
        Assert.True(((Achievement)Achievement.Record).Unlocked);
    }

    [Fact]
    public void TheMenuUnlocksWin250At250SavedWins()
    {
        // 249 saved wins leave Win250 locked, and reloading the menu at 250 unlocks it.
        Run("save winMatches int 249", "load MainMenu");
        Assert.False(SaveManager.Get(Achievement.Win250, false));
        Run("save winMatches int 250", "load MainMenu");
        Assert.True(SaveManager.Get(Achievement.Win250, false));
    }

    [Fact]
    public void AnUnknownNameGivesNoAchievement()
    {
        // Converting a name that matches no achievement gives null.
        Achievement achievement = "Win 251 times";
        Assert.Null(achievement);
    }
}

public class LanguageTests : GameTest
{
    [Fact]
    public void TheChosenLanguageChangesTheLabelsAndStaysAfterARestart()
    {
        var dropdown = Get<Dropdown>("LanguageDropdown");
        Assert.Equal(new[] { "English", "Polski" }, dropdown.options.Select(e => e.text));
        Assert.Equal("Won matches: 0", Get<Text>("Profile/WonMatches").text);

        // The labels switch as soon as the value is set, and Program.Start later restores both the
        // value and the labels.
        Run("call LanguageDropdown Dropdown.value 1");
        Assert.Equal("Wygrane mecze: 0", Get<Text>("Profile/WonMatches").text);

        Program.Start();
        Run("wait 0.1");
        Assert.Equal(1, Get<Dropdown>("LanguageDropdown").value);
        Assert.Equal("Wygrane mecze: 0", Get<Text>("Profile/WonMatches").text);
    }
}
