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
    /// Offline the scores show at once; online the jumper waits for the others first.
    /// </summary>
    public void TurnOnPanel()
    {
        if (PhotonNetwork.OfflineMode)
            CanvasManager.Instance.ScorePanel.SetActive(true);
        else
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
        GameManager.Instance.NextJump();
    }
}
