using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// A hill button: picks its hill in the menu, or votes for it inside an online room.
/// </summary>
public class StageButton : MonoBehaviour
{
    public Stage Stage;

    public int Votes;

    public void Select()
    {
        if (PhotonNetwork.InRoom && !PhotonNetwork.OfflineMode)
        {
            int index = transform.parent.GetComponent<StageButtonSpawner>().Buttons.IndexOf(this);
            PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "MapVote", index } });
        }
        else
        {
            GameManager.Stages.Add(Stage);
        }
    }
}
