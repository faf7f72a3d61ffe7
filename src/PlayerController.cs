using System.Collections.Generic;
using Photon.Pun;
using Rewired;
using UnityEngine;

/// <summary>
/// The jumper. Its flight and landing are worked out elsewhere; this holds their outcome and starts
/// the next jump.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public enum Zone
    {
        None,
        Inrun,
        Takeoff,
        K,
        HS
    }

    public enum State
    {
        Idle,
        Sliding,
        Flying,
        Landing,
        Landed
    }

    public static PlayerController Instance;

    public Zone PlayerZone;

    public State ActualState;

    public List<Animator> Animators = new List<Animator>();

    public Player Player;

    public bool isSliding;

    public int _landState;

    public float finalDistance;

    private Vector3 startPosition;

    void Awake()
    {
        Instance = this;
        Player = ReInput.players.GetPlayer(0);
        startPosition = transform.position;
    }

    /// <summary>
    /// Offline the scores show at once; online the wait panel covers them until every jumper is
    /// done, and OnlineJumpCheck then swaps it for the scores or, after a hill, the tournament table.
    /// </summary>
    public void TurnOnPanel()
    {
        CanvasManager.Instance.ScorePanel.SetActive(true);
        if (!PhotonNetwork.OfflineMode)
            CanvasManager.Instance.OnlineWaitPanel.SetActive(true);
    }

    public void ResetPlayer()
    {
        transform.position = startPosition;
        ActualState = State.Idle;
        PlayerZone = Zone.None;
        isSliding = false;
        finalDistance = 0f;
        _landState = 0;
        // The next flight opens the wait panel afresh, so its waiting flag is sent again.
        CanvasManager.Instance.OnlineWaitPanel.SetActive(false);
        GameManager.Instance.NextJump();
    }
}
