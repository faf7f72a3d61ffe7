// Stand-in for Photon PUN 2 (Photon.Pun, Photon.Realtime, ExitGames.Client.Photon). Photon's servers
// cannot be had, so one in-process server holds the rooms; other players are the host's (PhotonServer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }
    }
}

namespace Photon.Realtime
{
    public enum DisconnectCause
    {
        None,
        ServerTimeout,
        ClientTimeout,
        DisconnectByServerLogic,
        DisconnectByClientLogic
    }

    public class TypedLobby
    {
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public string[] CustomRoomPropertiesForLobby;
        public Hashtable CustomRoomProperties;
    }

    public class Room
    {
        internal readonly List<Player> players = new List<Player>();
        internal int masterActor, lastActor;

        public string Name { get; internal set; }
        public int MaxPlayers { get; internal set; }
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public Hashtable CustomProperties { get; } = new Hashtable();
        public int PlayerCount => players.Count;

        internal void Add(Player player)
        {
            player.ActorNumber = ++lastActor;
            player.room = this;
            players.Add(player);
            if (players.Count == 1)
                masterActor = player.ActorNumber;
        }

        // The master passes to the lowest actor left.
        internal bool Remove(Player player)
        {
            players.Remove(player);
            player.room = null;
            if (player.ActorNumber != masterActor || players.Count == 0)
                return false;
            masterActor = players.Min(p => p.ActorNumber);
            return true;
        }

        internal Player Master => players.FirstOrDefault(p => p.ActorNumber == masterActor);
    }

    public class Player
    {
        internal Room room;

        public int ActorNumber { get; internal set; } = -1;
        public string NickName { get; set; } = string.Empty;
        public bool IsLocal => this == Photon.Pun.PhotonNetwork.LocalPlayer;
        public bool IsMasterClient => room != null ? room.masterActor == ActorNumber : IsLocal && Photon.Pun.PhotonNetwork.OfflineMode;
        public Hashtable CustomProperties { get; } = new Hashtable();

        /// <summary>
        /// The expectedProperties and webFlags arguments are ignored, and the values are always
        /// stored and reported. PUN applies them only when the expected values still match on the
        /// server.
        /// </summary>
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null, object webFlags = null)
        {
            foreach (var p in propertiesToSet)
                CustomProperties[p.Key] = p.Value;
            if (IsLocal || (room != null && room == Photon.Pun.PhotonNetwork.CurrentRoom))
                Photon.Pun.PhotonNetwork.Queue(c => c.OnPlayerPropertiesUpdate(this, propertiesToSet));
            return true;
        }

        public override string ToString() => $"#{ActorNumber} {NickName}";
    }
}

namespace Photon.Pun
{
    public enum RpcTarget
    {
        All,
        Others,
        MasterClient,
        AllBuffered,
        OthersBuffered,
        AllViaServer,
        AllBufferedViaServer
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute
    {
    }

    public class PhotonView : MonoBehaviour
    {
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // Nothing crosses a network here. All targets run the call at once on this object,
            // even AllViaServer, which PUN runs only when the server sends it back. Others, and
            // MasterClient when called from a non-master client, run nowhere, where PUN would send
            // them on.
            if (target == RpcTarget.Others || target == RpcTarget.OthersBuffered || (target == RpcTarget.MasterClient && !PhotonNetwork.IsMasterClient))
                return;
            Receive(methodName, parameters);
        }

        /// <summary>Runs the [PunRPC] method on this view's object, as an arriving call does.</summary>
        public void Receive(string methodName, object[] parameters)
        {
            // Only the first component with a matching [PunRPC] method runs. PUN invokes the
            // method on every script of the object that has one.
            foreach (var c in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(PunRPC)));
                if (m == null)
                    continue;
                try { m.Invoke(c, parameters); }
                catch (TargetInvocationException e) { Engine.LogException(e.InnerException, c.name + "." + methodName); }
                return;
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    /// <summary>Gets the client's callbacks, delivered on the frame after the event.</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
        public virtual void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
    }

    public static class PhotonNetwork
    {
        static readonly List<Action<MonoBehaviourPunCallbacks>> queue = new List<Action<MonoBehaviourPunCallbacks>>();
        static bool offline, connected, disconnecting;
        internal static readonly List<Room> rooms = new List<Room>();
        static int roomCount;

        static PhotonNetwork() => Engine.BeforeUpdate += Dispatch;

        public static Player LocalPlayer { get; private set; } = new Player();
        public static Room CurrentRoom => LocalPlayer.room;
        public static bool InRoom => CurrentRoom != null;
        public static bool IsConnected => offline || connected;
        public static bool IsMasterClient => offline || LocalPlayer.IsMasterClient;
        public static bool AutomaticallySyncScene { get; set; }
        public static string GameVersion { get; set; }
        public static Player[] PlayerList => CurrentRoom == null ? new Player[0] : CurrentRoom.players.OrderBy(p => p.ActorNumber).ToArray();
        public static int CountOfPlayersInRooms => connected ? rooms.Sum(r => r.PlayerCount) : 0;

        public static bool OfflineMode
        {
            get => offline;
            set
            {
                if (value == offline)
                    return;
                if (!value && InRoom)
                    CurrentRoom.Remove(LocalPlayer);
                offline = value;
                // Offline mode answers at once, with no server between.
                if (value)
                    Send(c => c.OnConnectedToMaster());
            }
        }

        internal static void Queue(Action<MonoBehaviourPunCallbacks> callback) => queue.Add(callback);

        static void Dispatch()
        {
            var due = queue.ToList();
            queue.Clear();
            // A disconnect is done once its OnDisconnected goes out.
            disconnecting = false;
            foreach (var callback in due)
                Send(callback);
        }

        static void Send(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (var target in Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviourPunCallbacks>()).Where(c => c.enabled).ToList())
                try { callback(target); }
                catch (Exception e) { Engine.LogException(e, target.name); }
        }

        internal static void Reset()
        {
            queue.Clear();
            rooms.Clear();
            offline = connected = disconnecting = AutomaticallySyncScene = false;
            LocalPlayer = new Player();
        }

        // Refused in offline mode and while a disconnect is still under way, as in PUN.
        public static bool ConnectUsingSettings()
        {
            if (offline || disconnecting)
            {
                Debug.Log("ConnectUsingSettings refused: " + (offline ? "offline mode" : "still disconnecting"));
                return false;
            }
            connected = true;
            Queue(c => c.OnConnectedToMaster());
            return true;
        }

        public static void Disconnect()
        {
            LeaveOnDisconnect();
            disconnecting = connected;
            offline = connected = false;
            Queue(c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers)
        {
            var room = rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers)
                && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
                && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(p => Equals(r.CustomProperties[p.Key], p.Value))));
            if (room == null)
            {
                Queue(c => c.OnJoinRandomFailed(32760, "No match found"));
                return true;
            }
            room.Add(LocalPlayer);
            Queue(c => c.OnJoinedRoom());
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            // An empty or null name becomes "Room" plus a counter, such as "Room 1", where
            // Photon's server would make up a unique name.
            roomName = string.IsNullOrEmpty(roomName) ? "Room " + ++roomCount : roomName;
            if (rooms.Any(r => r.Name == roomName))
            {
                Queue(c => c.OnCreateRoomFailed(32766, "A game with the specified id already exist."));
                return true;
            }
            var room = new Room { Name = roomName, MaxPlayers = roomOptions?.MaxPlayers ?? 0 };
            if (roomOptions?.CustomRoomProperties != null)
                foreach (var p in roomOptions.CustomRoomProperties)
                    room.CustomProperties[p.Key] = p.Value;
            rooms.Add(room);
            room.Add(LocalPlayer);
            Queue(c => c.OnCreatedRoom());
            Queue(c => c.OnJoinedRoom());
            return true;
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (!InRoom)
                return false;
            Leave(LocalPlayer);
            Queue(c => c.OnLeftRoom());
            if (connected)
                Queue(c => c.OnConnectedToMaster());
            return true;
        }

        // Takes a player out of their room; the local client hears of it if it is still there.
        internal static void Leave(Player player)
        {
            var room = player.room;
            var switched = room.Remove(player);
            if (room.PlayerCount == 0)
                rooms.Remove(room);
            if (room != CurrentRoom)
                return;
            Queue(c => c.OnPlayerLeftRoom(player));
            if (switched)
                Queue(c => c.OnMasterClientSwitched(room.Master));
        }

        // A client that disconnects while in a room hears OnLeftRoom first, as in PUN.
        static void LeaveOnDisconnect()
        {
            if (!InRoom)
                return;
            Leave(LocalPlayer);
            Queue(c => c.OnLeftRoom());
        }

        internal static void Drop()
        {
            LeaveOnDisconnect();
            connected = false;
            Queue(c => c.OnDisconnected(DisconnectCause.ServerTimeout));
        }

        /// <summary>
        /// Loads the scene at once and tells no other client. PUN loads it asynchronously, and with
        /// AutomaticallySyncScene on, its master also makes the room's clients follow.
        /// </summary>
        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);
    }

    /// <summary>Host side of the in-process server: the other players and the connection.</summary>
    public static class PhotonServer
    {
        public static void Reset() => PhotonNetwork.Reset();

        /// <summary>A remote player joins the local client's room.</summary>
        public static Player Join(string nickName)
        {
            if (!PhotonNetwork.InRoom)
                throw new InvalidOperationException("the local client is in no room");
            var player = new Player { NickName = nickName };
            PhotonNetwork.CurrentRoom.Add(player);
            PhotonNetwork.Queue(c => c.OnPlayerEnteredRoom(player));
            return player;
        }

        public static Player Find(string nickName) =>
            PhotonNetwork.rooms.SelectMany(r => r.players).FirstOrDefault(p => !p.IsLocal && p.NickName == nickName)
            ?? throw new InvalidOperationException("no remote player " + nickName);

        public static void Set(string nickName, object key, object value) => Find(nickName).SetCustomProperties(new Hashtable { { key, value } });

        public static void Leave(string nickName) => PhotonNetwork.Leave(Find(nickName));

        public static void Drop() => PhotonNetwork.Drop();

        /// <summary>A remote master loads a level: with AutomaticallySyncScene on, the local client follows.</summary>
        public static void LoadLevel(string nickName, string levelName)
        {
            var player = Find(nickName);
            if (!player.IsMasterClient || player.room != PhotonNetwork.CurrentRoom)
                throw new InvalidOperationException(nickName + " is not the master of this room");
            if (PhotonNetwork.AutomaticallySyncScene)
                SceneManager.LoadScene(levelName);
        }
    }
}
