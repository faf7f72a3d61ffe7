/*
 * Runs the online lobby on Photon PUN. On start it leaves any room, disconnects and goes offline,
 * and it may reconnect for a rejoin. A login connects using the settings, then OnConnectedToMaster
 * searches for a random room whose Mode property matches, and OnJoinRandomFailed creates one with
 * that property. Inside a room it keeps one list entry per actor number and tallies map votes from
 * players' custom properties. The start button is enabled only for the master client, and only
 * when at least two players are all ready. Starting picks the most voted option, sends the chosen
 * stage indexes to every client by RPC and loads the Game scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ExitGames.Client.Photon;

using Photon.Pun;
using Photon.Realtime;

using Steamworks;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LobbyMainPanel : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Assigned in Start, so it is null before any instance has started.
    /// </summary>
    public static LobbyMainPanel Instance;

    public byte MaxPlayersPerRoom = 10;

    public OnlinePopup OnlinePopup;

    public GameObject LoginPanel;

    public GameObject InsideRoomPanel;

    public GameObject MainMenu;

    public GameObject PlayPanel;

    public GameObject Fade;

    public GameObject PlayersPanel;

    public StageButtonSpawner MapVotePanel;

    public CountButtonSpawner MapCountVotePanel;

    public Button StartGameButton;

    public GameObject ReadyText;

    public GameObject PlayerListEntryPrefab;

    /// <summary>
    /// Static, so the chosen mode survives the scene reload and is reused when JoinAgain triggers a
    /// rejoin.
    /// </summary>
    public static string Mode;

    /// <summary>
    /// When true, Start hides the main menu and connects again in Mode. It is cleared on joining a
    /// room, on a join or create failure, and on a disconnect not caused by this client.
    /// </summary>
    public static bool JoinAgain = false;

    /// <summary>
    /// Keyed by Photon actor number. OnLeftRoom destroys the entries and sets it back to null, and
    /// OnJoinedRoom or a property update creates it again.
    /// </summary>
    public Dictionary<int, GameObject> playerListEntries;

    private Coroutine authCoroutine = null;

    public void Start()
    {
        Instance = this;

        // Makes other clients follow the master client's PhotonNetwork.LoadLevel in
        // OnStartGameButtonClicked.
        PhotonNetwork.AutomaticallySyncScene = true;
        if (PhotonNetwork.InRoom)
            PhotonNetwork.LeaveRoom(true);
        bool disconnecting = PhotonNetwork.IsConnected;
        if (disconnecting)
            PhotonNetwork.Disconnect();

        // The client stays offline until OnLoginButtonClickedNext turns OfflineMode off just
        // before connecting.
        PhotonNetwork.OfflineMode = true;

        OnlinePopup.CloseButton.onClick.AddListener(_closeOnlinePopup);

        if (JoinAgain)
        {
            MainMenu.SetActive(false);
            Fade.SetActive(true);

            // A connect is refused until the disconnect above is done, so OnDisconnected makes it.
            if (!disconnecting)
                OnLoginButtonClicked(Mode);
        }
    }

    private void _openOnlinePopup(string text, bool canClose)
    {
        OnlinePopup.Text.text = text;
        OnlinePopup.CloseButton.gameObject.SetActive(canClose);

        // The close button is activated in this same call, so Select waits one frame before giving
        // it focus; a popup that cannot be closed clears the selection instead.
        if (canClose)
            StartCoroutine(Select());
        else
            EventSystem.current.SetSelectedGameObject(null);

        OnlinePopup.gameObject.SetActive(true);
    }

    IEnumerator Select()
    {
        yield return null;

        EventSystem.current.SetSelectedGameObject(OnlinePopup.CloseButton.gameObject);
    }

    private void _closeOnlinePopup()
    {
        OnlinePopup.gameObject.SetActive(false);

        // Returns focus to the first selectable of whichever panel is showing.
        if (LoginPanel.activeSelf)
            EventSystem.current.SetSelectedGameObject(LoginPanel.GetComponentInChildren<Selectable>().gameObject);
        else if (PlayPanel.activeSelf)
            EventSystem.current.SetSelectedGameObject(PlayPanel.GetComponentInChildren<Selectable>().gameObject);
    }

    public override void OnConnectedToMaster()
    {
        // OnConnectedToMaster also fires when offline mode is switched on, so it only acts on a
        // real server connection.
        if (PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode)
        {
            // A rejoin, or a pending SaveManager.MultiMode request, starts the search right away;
            // otherwise the login panel is shown so the player can pick a mode through JoinGame.
            if (JoinAgain || (!string.IsNullOrEmpty(SaveManager.MultiMode) && SaveManager.MultiMode != null))
            {
                _openOnlinePopup(TranslationEngine.Instance.Trans["search-lobby-text"], false);

                var expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Mode", Mode } };
                PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, MaxPlayersPerRoom);

                // Cleared so that a pending request is served only once.
                SaveManager.MultiMode = string.Empty;
            }
            else
            {
                PlayPanel.SetActive(false);
                LoginPanel.SetActive(true);
                OnlinePopup.gameObject.SetActive(false);
                _closeOnlinePopup();
            }
        }
    }

    /// <summary>
    /// A failed create ends any rejoin and returns to the login panel with a closable message.
    /// </summary>
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        JoinAgain = false;
        SetActivePanel(LoginPanel.name);
        _openOnlinePopup(TranslationEngine.Instance.Trans["cant-lobby-text"], true);
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        JoinAgain = false;
        SetActivePanel(LoginPanel.name);
        _openOnlinePopup(TranslationEngine.Instance.Trans["cant-lobby-text"], true);
    }

    /// <summary>
    /// No open room matched the Mode filter, so this client creates one instead.
    /// </summary>
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        _openOnlinePopup(TranslationEngine.Instance.Trans["create-lobby-text"], false);

        // An empty room name lets the server assign one.
        string roomName = string.Empty;
        // Listing Mode in CustomRoomPropertiesForLobby exposes it to the lobby, so other clients'
        // JoinRandomRoom filter can match on it.
        RoomOptions options = new RoomOptions()
        {
            MaxPlayers = MaxPlayersPerRoom,
            CustomRoomPropertiesForLobby = new string[]
            {
                "Mode"
            },
            CustomRoomProperties = new ExitGames.Client.Photon.Hashtable()
            {
                { "Mode", Mode }
            }
        };

        PhotonNetwork.CreateRoom(roomName, options, null);
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        // Disconnects asked for by this client, such as in Start or from the leave button, raise
        // no popup. A rejoin that Start held back connects once Start's disconnect is done.
        if (cause == DisconnectCause.DisconnectByClientLogic || cause == DisconnectCause.None)
        {
            if (JoinAgain)
                OnLoginButtonClicked(Mode);
            return;
        }

        // This is a drop this client did not ask for, so any pending rejoin is dropped as well.
        JoinAgain = false;

        if (InsideRoomPanel.activeSelf || LoginPanel.activeSelf)
        {
            SetActivePanel(LoginPanel.name);
            // SetActivePanel leaves the login panel on, so it is hidden again here, leaving the
            // play panel in view.
            LoginPanel.SetActive(false);
            PlayPanel.SetActive(true);
            EventSystem.current.SetSelectedGameObject(PlayPanel.GetComponentInChildren<Selectable>().gameObject);
        }

        _openOnlinePopup(TranslationEngine.Instance.Trans["disconnect-lobby-text"], true);
    }

    public override void OnJoinedRoom()
    {
        OnlinePopup.gameObject.SetActive(false);

        JoinAgain = false;

        // In Tournament mode players vote on a match count, and in Normal mode on a single stage;
        // any other mode string leaves both panels as they are.
        switch (Mode)
        {
            case "Tournament":
                MapVotePanel.gameObject.SetActive(false);
                MapCountVotePanel.gameObject.SetActive(true);
                break;
            case "Normal":
                MapCountVotePanel.gameObject.SetActive(false);
                MapVotePanel.gameObject.SetActive(true);
                break;
        }

        SetActivePanel(InsideRoomPanel.name);

        if (playerListEntries == null)
            playerListEntries = new Dictionary<int, GameObject>();

        // Lists every player already in the room, the local one included; players who arrive later
        // come in through OnPlayerEnteredRoom.
        foreach (Player player in PhotonNetwork.PlayerList)
        {
            var entry = Instantiate(PlayerListEntryPrefab);
            entry.transform.SetParent(PlayersPanel.transform);
            entry.transform.localScale = Vector3.one;
            entry.GetComponent<PlayerListEntry>().Initialize(player.ActorNumber, player.NickName);
            entry.GetComponent<PlayerListEntry>().SetHost(player.IsMasterClient);

            object isPlayerReady;
            if (player.CustomProperties.TryGetValue("IsPlayerReady", out isPlayerReady))
                entry.GetComponent<PlayerListEntry>().SetPlayerReady((bool)isPlayerReady);

            // Dictionary.Add throws on a repeated actor number, so the dictionary must not still
            // hold entries from an earlier room.
            playerListEntries.Add(player.ActorNumber, entry);
        }

        // ReadyText ignores host status, so every client sees it, while the start button also
        // needs this client to be master.
        ReadyText.SetActive(!CheckPlayersReady(false));
        StartGameButton.interactable = CheckPlayersReady();
    }

    public override void OnLeftRoom()
    {
        SetActivePanel(LoginPanel.name);

        if (playerListEntries != null)
        {
            foreach (GameObject entry in playerListEntries.Values)
                Destroy(entry.gameObject);

            playerListEntries.Clear();
            // Set to null so the next OnJoinedRoom builds a fresh dictionary.
            playerListEntries = null;
        }
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        var entry = Instantiate(PlayerListEntryPrefab);
        entry.transform.SetParent(PlayersPanel.transform);
        entry.transform.localScale = Vector3.one;
        entry.GetComponent<PlayerListEntry>().Initialize(newPlayer.ActorNumber, newPlayer.NickName);
        entry.GetComponent<PlayerListEntry>().SetHost(newPlayer.IsMasterClient);

        playerListEntries.Add(newPlayer.ActorNumber, entry);

        // Votes are recounted from all current players, so the tallies follow players joining or
        // leaving.
        SetMapVotes();
        ReadyText.SetActive(!CheckPlayersReady(false));
        StartGameButton.interactable = CheckPlayersReady();
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        Destroy(playerListEntries[otherPlayer.ActorNumber].gameObject);
        playerListEntries.Remove(otherPlayer.ActorNumber);

        SetMapVotes();
        ReadyText.SetActive(!CheckPlayersReady(false));
        StartGameButton.interactable = CheckPlayersReady();
    }

    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        // Only the master can start, so only the new master's button state is refreshed, while
        // every entry's host marker is updated.
        if (PhotonNetwork.LocalPlayer.ActorNumber == newMasterClient.ActorNumber)
        {
            ReadyText.SetActive(!CheckPlayersReady(false));
            StartGameButton.interactable = CheckPlayersReady();
        }

        foreach (Player player in PhotonNetwork.PlayerList)
        {
            playerListEntries[player.ActorNumber].GetComponent<PlayerListEntry>().SetHost(player.IsMasterClient);
        }
    }

    public override void OnPlayerPropertiesUpdate(Player targetPlayer, ExitGames.Client.Photon.Hashtable changedProps)
    {
        if (playerListEntries == null)
            playerListEntries = new Dictionary<int, GameObject>();

        GameObject entry;
        // An update for a player who has no entry yet still recounts votes and readiness.
        if (playerListEntries.TryGetValue(targetPlayer.ActorNumber, out entry))
        {
            object isPlayerReady;
            if (changedProps.TryGetValue("IsPlayerReady", out isPlayerReady))
                entry.GetComponent<PlayerListEntry>().SetPlayerReady((bool)isPlayerReady);
        }

        SetMapVotes();
        ReadyText.SetActive(!CheckPlayersReady(false));
        StartGameButton.interactable = CheckPlayersReady();
    }

    public void OnLeaveGameButtonClicked()
    {
        if (PhotonNetwork.InRoom)
            PhotonNetwork.LeaveRoom(true);
    }

    public void OnLeaveOnlineButtonClicked()
    {
        if (PhotonNetwork.IsConnected)
            PhotonNetwork.Disconnect();
    }

    public void OnLoginButtonClicked(string mode)
    {
        OnLoginButtonClickedNext(mode);
    }

    public void OnLoginButtonClickedNext(string mode, bool check = true)
    {
        if (SteamManager.Initialized)
        {
            try
            {
                // Uses the Steam persona name when Steam is running; if the call throws, the
                // nickname is left unchanged.
                PhotonNetwork.LocalPlayer.NickName = SteamFriends.GetPersonaName();
            }
            catch { }
        }
        else
            PhotonNetwork.LocalPlayer.NickName = SaveManager.Get("Player0Name", "Player 1");

        Mode = mode;

        // SetMapVotes and OnStartGameButtonClicked branch on GameManager.Tournament, so it has to
        // be kept in line with Mode.
        GameManager.Tournament = Mode == "Tournament";

        // With no network, the player gets a closable message and the client stays offline.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            _openOnlinePopup(TranslationEngine.Instance.Trans["no-internet"], true);
        else
        {
            PhotonNetwork.OfflineMode = false;

            _openOnlinePopup(TranslationEngine.Instance.Trans["connect-lobby-text"], false);
            // The flow continues in OnConnectedToMaster once the connection is made.
            PhotonNetwork.ConnectUsingSettings();
            PhotonNetwork.GameVersion = "PC";
        }
    }

    public void JoinGame(string mode)
    {
        Mode = mode;

        GameManager.Tournament = Mode == "Tournament";

        // Searches only on a real connection; offline, the call just records the mode.
        if (PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode)
        {
            _openOnlinePopup(TranslationEngine.Instance.Trans["search-lobby-text"], false);

            var expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Mode", Mode } };
            PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, MaxPlayersPerRoom);
        }
    }

    public void OnStartGameButtonClicked()
    {
        // Closing and hiding the room keeps anyone from joining or finding it once the match
        // begins.
        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.CurrentRoom.IsVisible = false;

        if (GameManager.Tournament)
        {
            // Ties are broken at random; e.g. votes of 2, 2 and 1 leave two options, and
            // Random.Range(0, 2) picks one of them.
            int max = MapCountVotePanel.Buttons.Max(e => e.Votes);
            var list = MapCountVotePanel.Buttons.Where(e => e.Votes == max).ToList();

            var result = list[Random.Range(0, list.Count)];

            // Built in the same order as in SetMaps, so each index names the same stage on every
            // client.
            List<Stage> all = new List<Stage>();
            all.AddRange(StageHolder.Instance.WinterStages);
            all.AddRange(StageHolder.Instance.SummerStages);
            all.AddRange(StageHolder.Instance.SpecialStages);

            List<Stage> temp = new List<Stage>(all);
            List<int> indexes = new List<int>();

            // Draws result.Matches different stages by removing each pick from temp; e.g. 3
            // matches from 10 stages leaves 7 in temp.
            for (int i = 0; i < result.Matches; i++)
            {
                Stage stage = temp[Random.Range(0, temp.Count)];
                indexes.Add(all.IndexOf(stage));
                temp.Remove(stage);
            }

            // RpcTarget.All runs SetMaps on this client too, so the master's stage list is set
            // before LoadLevel.
            photonView.RPC("SetMaps", RpcTarget.All, indexes.ToArray());
        }
        else
        {
            int max = MapVotePanel.Buttons.Max(e => e.Votes);
            var list = MapVotePanel.Buttons.Where(e => e.Votes == max).ToList();

            var result = list[Random.Range(0, list.Count)];

            photonView.RPC("SetMap", RpcTarget.All, MapVotePanel.Buttons.IndexOf(result));
        }

        // With AutomaticallySyncScene on, the other clients load Game as well.
        PhotonNetwork.LoadLevel("Game");
    }

    [PunRPC]
    public void SetMap(int index)
    {
        // An out-of-range index is ignored and leaves GameManager.Stages as it was.
        if (index < 0 || index >= MapVotePanel.Buttons.Count)
            return;

        GameManager.Stages.Clear();
        GameManager.Stages.Add(MapVotePanel.Buttons[index].Stage);
    }

    [PunRPC]
    public void SetMaps(int[] indexes)
    {
        List<Stage> all = new List<Stage>();
        all.AddRange(StageHolder.Instance.WinterStages);
        all.AddRange(StageHolder.Instance.SummerStages);
        all.AddRange(StageHolder.Instance.SpecialStages);

        // A null array leaves the stage list untouched; invalid indexes are skipped one by one.
        if (indexes == null)
            return;

        GameManager.Stages.Clear();
        foreach (var index in indexes)
        {
            if (index < 0 || index >= all.Count)
                continue;
            GameManager.Stages.Add(all[index]);
        }
    }

    /// <summary>
    /// With host true, this client must also be master. Fewer than two players, or any player
    /// without a true IsPlayerReady property, counts as not ready.
    /// </summary>
    private bool CheckPlayersReady(bool host = true)
    {
        if (!PhotonNetwork.IsMasterClient && host)
            return false;

        if (PhotonNetwork.PlayerList.Length < 2)
            return false;

        foreach (var player in PhotonNetwork.PlayerList)
        {
            object playerReady;
            if (player.CustomProperties.TryGetValue("IsPlayerReady", out playerReady))
            {
                if (!(bool)playerReady)
                    return false;
            }
            else
                return false;
        }

        return true;
    }

    private void SetMapVotes()
    {
        if (GameManager.Tournament)
        {
            foreach (var count in MapCountVotePanel.Buttons)
                count.Votes = 0;

            foreach (var player in PhotonNetwork.PlayerList)
            {
                object selectedMapVote;
                if (player.CustomProperties.TryGetValue("MapVote", out selectedMapVote))
                {
                    // Only an int vote inside the button range counts; e.g. a vote of 5 with 4
                    // buttons is skipped.
                    if (!(selectedMapVote is int vote) || vote < 0 || vote >= MapCountVotePanel.Buttons.Count)
                        continue;
                    MapCountVotePanel.Buttons[vote].Votes++;
                }
            }
        }
        else
        {
            foreach (var count in MapVotePanel.Buttons)
                count.Votes = 0;

            foreach (var player in PhotonNetwork.PlayerList)
            {
                object selectedMapVote;
                if (player.CustomProperties.TryGetValue("MapVote", out selectedMapVote))
                {
                    if (!(selectedMapVote is int vote) || vote < 0 || vote >= MapVotePanel.Buttons.Count)
                        continue;
                    MapVotePanel.Buttons[vote].Votes++;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the ready text and start button the same way a property update does.
    /// </summary>
    public void LocalPlayerPropertiesUpdated()
    {
        ReadyText.gameObject.SetActive(!CheckPlayersReady(false));
        StartGameButton.interactable = CheckPlayersReady();
    }

    /// <summary>
    /// Turns on only the panel whose name matches and focuses its first selectable; any name other
    /// than the login panel's gives focus inside the room panel.
    /// </summary>
    private void SetActivePanel(string activePanel)
    {
        LoginPanel.SetActive(activePanel.Equals(LoginPanel.name));
        InsideRoomPanel.SetActive(activePanel.Equals(InsideRoomPanel.name));

        EventSystem.current.SetSelectedGameObject(activePanel.Equals(LoginPanel.name) ? LoginPanel.GetComponentInChildren<Selectable>().gameObject : InsideRoomPanel.GetComponentInChildren<Selectable>().gameObject);
    }

    public void SetOffline() => PhotonNetwork.OfflineMode = true;
}
