using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Votes for playing this many hills in an online tournament.
/// </summary>
public class CountButton : MonoBehaviour
{
    public int Matches;

    public int Votes;

    public void Select()
    {
        int index = transform.parent.GetComponent<CountButtonSpawner>().Buttons.IndexOf(this);
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "MapVote", index } });
    }
}
