/*
 * Drives the main menu. On start it resets GameManager's static game settings, shows a popup once
 * after every campaign stage is passed, jumps to the stage panel when NextButton.HillSelect is
 * set, and checks the 250-wins achievement. The buttons set mode flags and stages. LoadGame then
 * counts a play for each chosen stage, checks the all-hills achievement, shuffles stage order in
 * tournaments and loads Game.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject MainPanel;

    public GameObject CompetitionPanel;

    public GameObject StagePanel;

    public GameObject PlayPanel;

    public GameObject CampaignPopup;

    public static MenuManager Instance;

    void Start()
    {
        Instance = this;

        // Time.timeScale persists across scene loads, so it is reset to normal speed here.
        Time.timeScale = 1;

        GameManager.Stages.Clear();
        GameManager.Campaign = false;
        GameManager.Tournament = false;
        GameManager.Training = false;
        GameManager.FullWeekend = false;
        GameManager.NormalTutorial = false;
        GameManager.RealisticTutorial = false;
        GameManager.StageId = 0;

        // The saved CampaignPopup flag means the popup shows only on the first start after the
        // campaign is complete.
        if (CampaignHolder.Instance.CampaignStages.All(e => e.Passed) && !SaveManager.Get("CampaignPopup", false))
        {
            SaveManager.Set("CampaignPopup", true);
            CampaignPopup.SetActive(true);
            EventSystem.current.SetSelectedGameObject(CampaignPopup.GetComponentInChildren<Selectable>().gameObject);
        }

        if (NextButton.HillSelect)
        {
            // Cleared at once, so the stage panel opens only for this one return to the menu.
            NextButton.HillSelect = false;
            MainPanel.SetActive(false);
            StagePanel.SetActive(true);
        }

        if (SaveManager.Get("winMatches", 0) >= 250)
            AchievementsManager.UnlockAchievement(Achievement.Win250);
    }

    public void OpenPlayPanel()
    {
        // Training skips the player setup panel and starts at once with one human player and no
        // AI.
        if (GameManager.Training)
        {
            GameManager.PlayersNumber = 1;
            GameManager.AIPlayersNumber = 0;
            LoadGame();
        }
        else
        {
            StagePanel.SetActive(false);
            PlayPanel.SetActive(true);
        }
    }

    public void SetCampaign(bool value) => GameManager.Campaign = value;

    public void SetTournament(bool value) => GameManager.Tournament = value;

    public void SetTraining(bool value) => GameManager.Training = value;

    public void SetNormalTutorial(bool value) => GameManager.NormalTutorial = value;

    public void SetRealisticTutorial(bool value) => GameManager.RealisticTutorial = value;

    public void SetStage() => GameManager.Stages.Add(StageHolder.Instance.WinterStages[0]);

    public void SetFullWeekend(bool value)
    {
        GameManager.FullWeekend = value;
        FullWeekQualification.startQualification = true;
    }

    public void PlayDemo()
    {
        GameManager.Stages.Add(StageHolder.Instance.WinterStages[0]);
        GameManager.PlayersNumber = 1;
        GameManager.AIPlayersNumber = 49;
        GameManager.AIDifficulty = 4;
        SceneManager.LoadScene("Game");
    }

    public void LoadGame()
    {
        // Counted before the check below, so the stages in this run already count as played.
        foreach (Stage stage in GameManager.Stages)
            stage.Played++;

        var all = new List<Stage>();
        all.AddRange(StageHolder.Instance.WinterStages);
        all.AddRange(StageHolder.Instance.SummerStages);
        all.AddRange(StageHolder.Instance.SpecialStages);
        // The achievement needs every stage in all three lists played at least once; e.g. with 12
        // stages, all 12 need Played above 0.
        if (all.Where(e => e.Played > 0).ToList().Count >= all.Count)
            AchievementsManager.UnlockAchievement(Achievement.AllHills);

        if (GameManager.Tournament)
        {
            // ListExtension.Shuffle reorders the list in place, and only tournaments get a random
            // stage order.
            GameManager.Stages.Shuffle();
        }

        SceneManager.LoadScene("Game");
    }

    public void ExitGame() => Application.Quit();
}
