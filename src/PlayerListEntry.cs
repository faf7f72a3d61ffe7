/*
 * Shows one player's row in a networked lobby. Initialize records the owning actor number and the
 * name, and Start then acts on that owner. On rows owned by other players, Start hides the ready
 * button. On the local player's own row, Start publishes the initial ready, flag and map-vote
 * custom properties and wires the button to toggle readiness.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class PlayerListEntry : MonoBehaviour
{
	public Text HostText;

	public Text PlayerNameText;

	public Button PlayerReadyButton;

	public Image PlayerReadyImage;

	private int ownerId;

	private bool isPlayerReady;

	private bool voted;

	public void Start()
	{
		// ownerId is only set by Initialize, so Initialize must run before Start or the comparison
		// uses the default of 0.
		if (PhotonNetwork.LocalPlayer.ActorNumber != ownerId)
		{
			PlayerReadyButton.gameObject.SetActive(false);
			return;
		}
		// The flag is read from the save key built with slot 0, and the map vote starts at -1.
		Hashtable customProperties = new Hashtable
		{
			{ "IsPlayerReady", isPlayerReady },
			{
				"FlagId",
				SaveManager.Get("Player" + 0 + "Flag", 0)
			},
			{ "MapVote", -1 }
		};
		PhotonNetwork.LocalPlayer.SetCustomProperties(customProperties);
		PlayerReadyButton.onClick.AddListener(delegate
		{
			// Each click flips the local flag, updates this row's label and image, and sends only
			// the ready key. On the master client, the lobby panel is also told straight away.
			isPlayerReady = !isPlayerReady;
			SetPlayerReady(isPlayerReady);
			Hashtable readyProperties = new Hashtable
			{
				{ "IsPlayerReady", isPlayerReady }
			};
			PhotonNetwork.LocalPlayer.SetCustomProperties(readyProperties);
			if (PhotonNetwork.IsMasterClient)
			{
				LobbyMainPanel.Instance.LocalPlayerPropertiesUpdated();
			}
		});
	}

	public void Initialize(int playerId, string playerName)
	{
		ownerId = playerId;
		PlayerNameText.text = playerName;
	}

	public void SetHost(bool isHost)
	{
		HostText.text = isHost ? "Host" : string.Empty;
	}

	public void SetPlayerReady(bool playerReady)
	{
		// The same translated word gets "!" when ready and "?" when not, and the check image is
		// shown only while ready.
		PlayerReadyButton.GetComponentInChildren<Text>().text = (playerReady ? (TranslationEngine.Instance.Trans["ready-lobby-text"] + "!") : (TranslationEngine.Instance.Trans["ready-lobby-text"] + "?"));
		PlayerReadyImage.enabled = playerReady;
	}
}
