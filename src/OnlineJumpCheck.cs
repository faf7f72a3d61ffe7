/*
 * Shows the online countdown and waits until every player has finished the current round and is
 * waiting or disconnected, then advances the score screens. On enable it tells all clients, via
 * the server, that the current player is waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Photon.Pun;
using Photon.Realtime;
using System.Linq;

public class OnlineJumpCheck : MonoBehaviour
{
    public Text Time;

    void OnEnable()
    {
        GameManager.Instance.photonView.RPC("SetData", RpcTarget.AllViaServer, "waiting", GameManager.Instance.CurrentPlayer, true);
    }

    void Update()
    {
        // The countdown is clamped at zero, and F0 rounds it, so 12.6 shows as 13.
        Time.text = string.Format(TranslationEngine.Instance.Trans["online-time-text"] + ": {0:F0}", Mathf.Max(GameManager.Instance.countdown, 0f));

        // The first round is judged by Distance1, the second by Distance2, and a negative distance
        // means that jump is not recorded yet.
        bool allFlightsDone = (GameManager.Instance.FirstJump && GameManager.Instance.Scores.All(e => e.Distance1 >= 0f) || (!GameManager.Instance.FirstJump && GameManager.Instance.Scores.All(e => e.Distance2 >= 0f)));

        if (allFlightsDone && GameManager.Instance.Scores.All(e => e.Waiting || e.DC))
        {
            if (GameManager.Instance.NextStage)
            {
                // Moving between stages takes two steps: an open score panel is swapped for the
                // tournament panel, and otherwise the tournament panel is hidden and the player is
                // reset.
                if (CanvasManager.Instance.ScorePanel.activeSelf)
                {
                    CanvasManager.Instance.ScorePanel.SetActive(false);
                    CanvasManager.Instance.TournamentScorePanel.SetActive(true);
                }
                else
                {
                    CanvasManager.Instance.TournamentScorePanel.SetActive(false);
                    PlayerController.Instance.ResetPlayer();
                }
            }
            else
            {
                CanvasManager.Instance.OnlineWaitPanel.SetActive(false);
                CanvasManager.Instance.ScorePanel.SetActive(true);
            }
        }
    }


}
