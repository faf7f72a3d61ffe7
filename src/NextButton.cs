/*
 * Runs the result-screen buttons: selecting itself for controller input when shown, clearing judge
 * scores before reopening the player panel, and choosing between the tournament score panel and
 * the next jump. Routing depends on static GameManager mode flags, FullWeekQualification state and
 * the recorded distances in GameManager.Instance.Scores.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class NextButton : MonoBehaviour
{
    /// <summary>
    /// A static flag that only SetHillSelect sets here, so it stays true for every instance until
    /// other code clears it.
    /// </summary>
    public static bool HillSelect = false;

    void OnEnable()
    {
        // In a campaign, the button does not grab focus once every score has a second distance, or
        // while a full-weekend qualification is running. In all other cases it selects itself so
        // controller input can press it.
        if (GameManager.Campaign)
        {
            if (GameManager.Instance.Scores.All(e => e.Distance2 >= 0f))
            {
                return;
            }
            if (GameManager.FullWeekend)
            {
                if (FullWeekQualification.startQualification)
                {
                    return;
                }
            }
        }
        EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public void ShowPanel()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and every child is removed.
        for (int i = 0; i < CanvasManager.Instance.JudgeScore.transform.childCount; i++)
        {
            Destroy(CanvasManager.Instance.JudgeScore.transform.GetChild(i).gameObject);
        }
        EventSystem.current.SetSelectedGameObject(null);
        CanvasManager.Instance.PlayerPanel.gameObject.SetActive(false);
        PlayerController.Instance.TurnOnPanel();
    }

    public void NextPlayer()
    {
        EventSystem.current.SetSelectedGameObject(null);
        CanvasManager.Instance.ScorePanel.gameObject.SetActive(false);
        var randomAudioPlayer = FindObjectOfType<RandomAudioPlayer>();
        if (randomAudioPlayer)
            randomAudioPlayer.GetComponent<AudioSource>().Stop();
        // The first press in an online game only shows the move prompt and sets OnlineStart, then
        // returns without resetting the player. Later presses go on to the checks below.
        if (!PhotonNetwork.OfflineMode && !GameManager.Instance.OnlineStart)
        {
            CanvasManager.Instance.PlayerMoveText.SetActive(true);
            GameManager.Instance.OnlineStart = true;
            return;
        }
        if (GameManager.Tournament)
        {
            // Because && binds tighter than ||, the tournament panel opens when every score has a
            // second distance, or when qualification is running and the best human's index in the
            // descending ranking is above 50.
            if (GameManager.Instance.Scores.All(e => e.Distance2 >= 0f || GameManager.Instance.Scores.OrderByDescending(f => f.Score).ToList().FindIndex(f => f.AI == false) > 50
               && FullWeekQualification.startQualification == true))
            {
                CanvasManager.Instance.TournamentScorePanel.SetActive(true);
                return;
            }
        }
        PlayerController.Instance.ResetPlayer();
    }

    public void NextStage()
    {
        EventSystem.current.SetSelectedGameObject(null);
        CanvasManager.Instance.TournamentScorePanel.gameObject.SetActive(false);
        PlayerController.Instance.ResetPlayer();
    }

    public void SetHillSelect()
    {
        HillSelect = true;
    }
}
