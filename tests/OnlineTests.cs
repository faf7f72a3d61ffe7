/*
 * Drives the online lobby and match flow through scripted Run steps, then checks the lobby panel,
 * player list, map votes, popups and in-game score state. Join, ReadyWithBob and Entries build the
 * lobby steps the tests repeat: joining a room of one mode, adding a remote Bob who readies and
 * votes, and reading the player list as badge:name strings. Fly writes this client's and Bob's
 * distances into the current jump slot and presses Next. It can also send Bob's waiting flag, so
 * the match tests call it once per round, in order.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    static LobbyMainPanel Lobby => LobbyMainPanel.Instance;

    /// <summary>
    /// The mode is spliced into the button names, so "Normal" clicks NormalOnlineButton and then
    /// JoinNormalButton. The closing 0.1 s wait lets the join finish before callers assert on the
    /// room.
    /// </summary>
    static void Join(string mode) => Run("click OnlineButton", $"click {mode}OnlineButton", $"click Join{mode}Button", "wait 0.1");

    /// <summary>
    /// Each row becomes HostText:PlayerNameText, so the host row reads "Host:Player 1" and any
    /// other row has an empty badge, as in ":Bob". Rows are listed in child order under
    /// PlayersPanel.
    /// </summary>
    static string[] Entries => Find("PlayersPanel").GetComponentsInChildren<PlayerListEntry>().Select(e => e.HostText.text + ":" + e.PlayerNameText.text).ToArray();

    /// <summary>
    /// Bob always votes for map index 2, whatever vote this client clicks. Both players end ready,
    /// which the first test shows is needed, together with the votes, before Start becomes
    /// interactable.
    /// </summary>
    static void ReadyWithBob(string vote) => Run("remote join Bob", "click PlayerReadyButton", "remote set Bob IsPlayerReady true", "click " + vote, "remote set Bob MapVote 2");

    [Fact]
    public void TwoReadyPlayersVoteAHillAndTheMasterStartsTheGame()
    {
        // Tournament chosen first must not carry over into the Normal room.
        Run("click OnlineButton", "click TournamentOnlineButton", "click JoinNormalButton", "wait 0.1");
        // The client that creates the room is expected to be its master and to see the room panel.
        Assert.True(PhotonNetwork.InRoom && PhotonNetwork.IsMasterClient && Find("InsideRoomPanel").activeSelf);
        Assert.Equal(new[] { "Host:Player 1" }, Entries);
        // With one player in the room, Start stays disabled.
        Assert.False(Lobby.StartGameButton.interactable);

        Run("remote join Bob", "click PlayerReadyButton");
        Assert.Equal(new[] { "Host:Player 1", ":Bob" }, Entries);
        // Clicking ready changes the button's own label to "Ready!".
        Assert.Equal("Ready!", Get<Text>("PlayerReadyButton/Text").text);
        Assert.False(Lobby.StartGameButton.interactable);
        // Row selectors are one-based, so HillButton#3 is Buttons[2], the same index Bob votes
        // for, and it ends with two votes.
        Run("remote set Bob IsPlayerReady true", "click MapVotePanel/HillButton#3", "remote set Bob MapVote 2");
        Assert.True(Lobby.StartGameButton.interactable && !Find("ReadyText").activeSelf);
        Assert.Equal(2, Lobby.MapVotePanel.Buttons[2].Votes);

        Run("click StartGameButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // The winning index 2 becomes the only stage, WinterStages[2].
        Assert.Equal(new[] { StageHolder.Instance.WinterStages[2] }, GameManager.Stages);
        // Starting the game closes and hides the room, so nobody else finds or joins it mid-match.
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen || PhotonNetwork.CurrentRoom.IsVisible);
    }

    [Fact]
    public void LeavingDropsEntriesAndVotesAndTheHostBadgeFollowsTheMaster()
    {
        Join("Normal");
        ReadyWithBob("MapVotePanel/HillButton#1");
        // Cy votes for index 2 and then leaves, and his vote must be taken away, leaving one vote
        // each on Buttons[0] and Buttons[2].
        Run("remote join Cy", "remote set Cy MapVote 2", "remote leave Cy");
        Assert.Equal((1, 1), (Lobby.MapVotePanel.Buttons[0].Votes, Lobby.MapVotePanel.Buttons[2].Votes));
        Assert.Equal(2, Entries.Length);

        // Bob stays in the Normal room, so a Tournament room joined now holds this client alone.
        Run("click LeaveButton", "click JoinTournamentButton", "wait 0.1");
        Assert.Single(PhotonNetwork.PlayerList);
        // Back in the Normal room Bob is the master, so the host badge is his and this client is
        // listed second.
        Run("click LeaveButton", "click JoinNormalButton", "wait 0.1");
        Assert.Equal(new[] { "Host:Bob", ":Player 1" }, Entries);
        Assert.False(Lobby.StartGameButton.interactable);
        // When Bob leaves, the master role and the badge pass back to Player 1.
        Run("remote leave Bob");
        Assert.Equal(new[] { "Host:Player 1" }, Entries);
    }

    [Fact]
    public void ARejoinOnReloadWhileConnectedWaitsForTheDisconnect()
    {
        Join("Normal");
        // JoinAgain is set right after leaving, while the client is still connected. The 0.5 s
        // wait lets the disconnect finish, so the rejoin lands in a room with no popup showing.
        Run("click LeaveButton", "set - LobbyMainPanel.JoinAgain true", "load MainMenu", "wait 0.5");
        Assert.True(PhotonNetwork.InRoom && Find("InsideRoomPanel").activeSelf && !Find("OnlinePopup").activeSelf);
        Assert.Equal(new[] { "Host:Player 1" }, Entries);
    }

    [Fact]
    public void OutOfRangeMapIndexesAreIgnored()
    {
        Join("Normal");
        // One stage is added first, so the ignored calls can be seen leaving the list as it was.
        GameManager.Stages.Add(StageHolder.Instance.WinterStages[0]);
        // 15 and -1 are outside the map range, so neither call adds a stage.
        Lobby.SetMap(15);
        Lobby.SetMap(-1);
        Assert.Equal(new[] { StageHolder.Instance.WinterStages[0] }, GameManager.Stages);
        // Only 14 and 0 are kept, in their order, as SpecialStages[4] and WinterStages[0]. The
        // result has two entries, so SetMaps replaces the earlier list instead of adding to it.
        Lobby.SetMaps(new[] { 14, 15, -1, 0 });
        Assert.Equal(new[] { StageHolder.Instance.SpecialStages[4], StageHolder.Instance.WinterStages[0] }, GameManager.Stages);
    }

    [Fact]
    public void NoInternetAndADroppedConnectionShowTheirPopups()
    {
        // With reachability forced off, choosing a mode must show the no-internet popup and leave
        // the client either unconnected or in offline mode.
        Application.internetReachability = NetworkReachability.NotReachable;
        Run("click OnlineButton", "click NormalOnlineButton");
        Assert.Equal("No internet connection", Get<Text>("OnlinePopup/Text").text);
        Assert.False(PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode);
        Run("click OnlinePopup/CloseButton");
        Assert.False(Find("OnlinePopup").activeSelf);

        // Reachability is restored, and a connection dropped after joining must show
        // "Disconnected" and return to the online panel.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("click NormalOnlineButton", "click JoinNormalButton", "remote drop");
        Assert.Equal("Disconnected", Get<Text>("OnlinePopup/Text").text);
        Assert.True(Find("OnlinePopup").activeSelf && Find("OnlinePanel").activeSelf && !Find("InsideRoomPanel").activeSelf);
    }

    [Fact]
    public void TheOnlineCountShowsThePlayersInRooms()
    {
        Join("Normal");
        // Bob is still in the room after this client leaves, so the counter shows one player.
        Run("remote join Bob", "click LeaveButton");
        Assert.Equal("Players online: 1", Get<Text>("OnlineCounter").text);
    }

    static GameManager Game => GameManager.Instance;

    /// <summary>
    /// Bob's distance is always 5 less than this client's, written to Distance1 on the first jump
    /// and Distance2 after it. PlayerPanel is switched on before its Next is clicked, and this
    /// client must then be waiting. Passing bobToo false lets a test choose when Bob's waiting flag
    /// arrives.
    /// </summary>
    static void Fly(float distance, bool bobToo = true)
    {
        if (Game.FirstJump) { Game.Scores[0].Distance1 = distance; Game.Scores[1].Distance1 = distance - 5; }
        else { Game.Scores[0].Distance2 = distance; Game.Scores[1].Distance2 = distance - 5; }
        Run("call PlayerPanel GameObject.SetActive true", "click PlayerPanel/NextButton");
        Assert.True(Game.Scores[0].Waiting && CanvasManager.Instance.OnlineWaitPanel.activeSelf);
        if (bobToo)
            Run("remote rpc Bob GameManager SetData waiting 1 true");
    }

    [Fact]
    public void WaitingJumpersSeeTheScoresAndAFinishedHillGoesToTheTable()
    {
        Join("Tournament");
        ReadyWithBob("CountButton#1");
        Run("remote set Bob MapVote 0", "click StartGameButton", "wait 0.1");
        Assert.Equal(2, Game.Scores.Count);
        // A round starts with 30 seconds on the online timer.
        Assert.Equal("Time left: 30", Get<Text>("OnlineTime").text);
        Run("click ScorePanel/NextButton");
        Assert.True(Find("PlayerMoveText").activeSelf && Game.OnlineStart);

        // Only this client has flown, so a second later the wait panel is still up and its timer
        // reads 29.
        Fly(100, false);
        Run("wait 1");
        Assert.True(CanvasManager.Instance.OnlineWaitPanel.activeSelf);
        Assert.Equal("Time left: 29", Get<Text>("WaitTime").text);
        // Bob's waiting flag ends the wait and shows the score panel.
        Run("remote rpc Bob GameManager SetData waiting 1 true");
        Assert.True(CanvasManager.Instance.ScorePanel.activeSelf && !CanvasManager.Instance.OnlineWaitPanel.activeSelf);
        // Bob's Next and flight arrive before this client's Next, and his flag is kept.
        Run("remote rpc Bob GameManager SetData waiting 1 false", "remote rpc Bob GameManager SetData waiting 1 true", "click ScorePanel/NextButton");
        Assert.False(Game.FirstJump || Game.Scores[0].Waiting);

        // A second stage gives the tournament a next hill, so the finished hill can advance to
        // StageId 1.
        GameManager.Stages.Add(StageHolder.Instance.SummerStages[0]);
        Fly(110, false);
        // After the second jump the tournament table replaces the score panel. A short wait later
        // the next hill is loaded and FirstJump is set again.
        Assert.True(CanvasManager.Instance.TournamentScorePanel.activeSelf && !CanvasManager.Instance.ScorePanel.activeSelf);
        Run("wait 0.1");
        Assert.Equal((1, true), (GameManager.StageId, Game.FirstJump));

        Run("remote leave Bob");
        // Bob's leaving marks his score row DC instead of removing it.
        Assert.True(Game.Scores[1].DC);
        Run("click PauseButton", "click MenuButton", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void APlayerWhoDropsBeforeFlyingDoesNotHoldTheRoundsOrTheNextHill()
    {
        Join("Normal");
        ReadyWithBob("MapVotePanel/HillButton#1");
        // Cy joins ready, so the match starts with three score rows.
        Run("remote join Cy", "remote set Cy IsPlayerReady true", "click StartGameButton", "wait 0.1");
        GameManager.Stages.Add(StageHolder.Instance.SummerStages[0]);
        // Cy leaves before flying. With Bob's flag sent by Fly, the round ends without waiting for
        // Cy.
        Run("click ScorePanel/NextButton", "remote leave Cy");
        Fly(100);
        Assert.True(CanvasManager.Instance.ScorePanel.activeSelf && !CanvasManager.Instance.OnlineWaitPanel.activeSelf);

        Run("click ScorePanel/NextButton", "remote rpc Bob GameManager SetData waiting 1 false");
        Fly(110);
        Run("wait 0.1");
        // Cy's row keeps zero for both distances, yet the match still moves on to StageId 1.
        Assert.Equal((1, 0f, 0f), (GameManager.StageId, Game.Scores[2].Distance1, Game.Scores[2].Distance2));
    }
}
