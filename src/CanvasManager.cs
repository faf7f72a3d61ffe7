/*
 * Exposes the match's UI panels as inspector fields through a static Instance set in Awake, which
 * scripts like PlayerController use to show or hide them.
 */
using UnityEngine;

/// <summary>
/// Holds the match's panels.
/// </summary>
public class CanvasManager : MonoBehaviour
{
    public static CanvasManager Instance;

    public GameObject ScorePanel;

    public GameObject TournamentScorePanel;

    public GameObject OnlineWaitPanel;

    public GameObject JudgeScore;

    public GameObject PlayerPanel;

    public GameObject PlayerMoveText;

    public GameObject PauseMenu;

    public GameObject winPopup;

    void Awake()
    {
        Instance = this;
    }
}
