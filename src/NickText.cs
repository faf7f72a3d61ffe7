/*
 * Puts the Steam persona name into the Text once at Start, or an empty string when Steam is not
 * initialized.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using Photon.Realtime;

public class NickText : MonoBehaviour
{
    string _name { get { return (SteamManager.Initialized) ? SteamFriends.GetPersonaName() : string.Empty; } }

    void Start()
    {
        GetComponent<Text>().text = _name;
    }
}
