/*
 * Each frame, shows the translated online label followed by Photon's count of players currently in
 * rooms.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

public class OnlineCounter : MonoBehaviour
{
    Text onlineText;

    void Start()
    {
        onlineText = GetComponent<Text>();
    }

    void Update()
    {
        onlineText.text = TranslationEngine.Instance.Trans["online-count-text"] + PhotonNetwork.CountOfPlayersInRooms;
    }
}
