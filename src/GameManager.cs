using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The match: the chosen mode and hills (static, so they survive the scene load), the jumpers'
/// scores and whose jump comes next.
/// </summary>
public class GameManager : MonoBehaviourPunCallbacks
{
    public static bool NormalTutorial;
    public static bool RealisticTutorial;
    public static bool Training;
    public static bool Campaign;
    public static bool Tournament;
    public static bool FullWeekend;

    public static int StageId;
    public static List<Stage> Stages = new List<Stage>();
    public static int PlayersNumber = 1;
    public static int AIPlayersNumber;
    public static int AIDifficulty;

    public static string LastMode;
    public static int LastAI;
    public static int LastPlayers;
    public static List<Stage> LastStages;

    /// <summary>
    /// The game's own time scale, put back after a pause.
    /// </summary>
    public static float TimeScaler = 1f;

    public static GameManager Instance;

    public GameObject Tutorial;

    public List<GameObject> TutorialPanels = new List<GameObject>();

    public List<PlayerScore> Scores = new List<PlayerScore>();

    public int CurrentPlayer;

    public bool FirstJump = true;

    public bool OnlineStart;

    /// <summary>
    /// Seconds left online; starts again at each jump.
    /// </summary>
    public float countdown = 30f;

    private float countdownStart;

    private Player[] onlinePlayers;

    /// <summary>
    /// True once the hill's second round is complete and another hill follows.
    /// </summary>
    public bool NextStage
    {
        get { return !FirstJump && Scores.All(e => e.Distance2 >= 0f) && StageId + 1 < Stages.Count; }
    }

    void Awake()
    {
        Instance = this;
        countdownStart = countdown;

        if (PhotonNetwork.OfflineMode)
        {
            for (int i = 0; i < PlayersNumber; i++)
                Scores.Add(new PlayerScore());
            for (int i = 0; i < AIPlayersNumber; i++)
                Scores.Add(new PlayerScore { AI = true });
        }
        else
        {
            // Online every player in the room jumps, and this client plays its own entry.
            onlinePlayers = PhotonNetwork.PlayerList;
            foreach (Player player in onlinePlayers)
                Scores.Add(new PlayerScore());
            CurrentPlayer = Array.IndexOf(onlinePlayers, PhotonNetwork.LocalPlayer);
        }

        Tutorial.SetActive(NormalTutorial || RealisticTutorial);
    }

    void Start()
    {
        // Online the match opens on the scores, whose first Next press gives the start signal.
        if (!PhotonNetwork.OfflineMode)
            CanvasManager.Instance.ScorePanel.SetActive(true);
    }

    void Update()
    {
        if (!PhotonNetwork.OfflineMode)
            countdown -= Time.deltaTime;
    }

    float Distance(PlayerScore score)
    {
        return FirstJump ? score.Distance1 : score.Distance2;
    }

    /// <summary>
    /// Offline the next jumper still to jump in this round goes; online everyone jumps each round.
    /// </summary>
    public void NextJump()
    {
        countdown = countdownStart;

        if (!PhotonNetwork.OfflineMode)
        {
            // Only this client's flag is cleared, so the others' flags stay as they sent them.
            photonView.RPC("SetData", RpcTarget.AllViaServer, "waiting", CurrentPlayer, false);
            if (Scores.All(e => Distance(e) >= 0f))
                NextRound();
            return;
        }

        int next = Scores.FindIndex(CurrentPlayer + 1, e => Distance(e) < 0f);
        if (next >= 0)
        {
            CurrentPlayer = next;
            return;
        }
        if (NextRound())
            CurrentPlayer = 0;
    }

    /// <summary>
    /// The second round follows the first; after it the next hill, and after the last hill the menu.
    /// </summary>
    bool NextRound()
    {
        if (FirstJump)
        {
            FirstJump = false;
        }
        else if (StageId + 1 < Stages.Count)
        {
            StageId++;
            FirstJump = true;
            // A dropped player's jumps never come, so they count as 0.
            foreach (PlayerScore score in Scores)
                score.Distance1 = score.Distance2 = score.DC ? 0f : -1f;
        }
        else
        {
            // Online the room is left first, and OnLeftRoom loads the menu.
            if (PhotonNetwork.OfflineMode)
                SceneManager.LoadScene("MainMenu");
            else
                PhotonNetwork.LeaveRoom();
            return false;
        }
        return true;
    }

    [PunRPC]
    public void SetData(string key, int player, bool value)
    {
        if (key == "waiting")
            Scores[player].Waiting = value;
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        int index = Array.FindIndex(onlinePlayers, e => e.ActorNumber == otherPlayer.ActorNumber);
        if (index < 0)
            return;
        // The dropped player's jumps still to come never arrive, so they count as 0.
        PlayerScore score = Scores[index];
        score.DC = true;
        score.Distance1 = Mathf.Max(score.Distance1, 0f);
        score.Distance2 = Mathf.Max(score.Distance2, 0f);
    }

    public override void OnLeftRoom()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
