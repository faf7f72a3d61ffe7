/*
 * Controls the pause menu's lifecycle and its actions. Enabling it disables the player's Default
 * input maps, freezes time, remembers the selected UI object, mutes the player's sound source and
 * highlights the first control. Disabling it undoes all of these. Restart and LoadScene reload the
 * scene offline, and LoadScene can restore a game mode saved in GameManager.LastMode. Online,
 * LoadScene leaves the room and closes the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    GameObject _lastSelected;
    PlayerSounds playerSounds;
    float currentVolume;
    GameObject player;

    void OnEnable()
    {
        PlayerController.Instance.Player.controllers.maps.SetMapsEnabled(false, "Default");
        Time.timeScale = 0f;
        // Stored so OnDisable can give focus back to whatever was selected before the pause.
        _lastSelected = EventSystem.current.currentSelectedGameObject;
        StartCoroutine(Highlight());

        // The player object and its PlayerSounds are looked up only once and reused on later
        // pauses.
        if (player == null)
        {
            player = PlayerController.Instance.gameObject;
            playerSounds = player.GetComponent<PlayerSounds>();
        }
        // The volume is saved before muting, so OnDisable can restore it.
        currentVolume = playerSounds.source.volume;
        playerSounds.source.volume = 0f;
    }

    IEnumerator Highlight()
    {
        // Wait one frame so button can set itself up as selectable
        yield return null;
        // yield return null still waits a frame while timeScale is 0, because coroutines resume
        // once per rendered frame regardless of timeScale.
        EventSystem.current.SetSelectedGameObject(GetComponentInChildren<Selectable>().gameObject);
    }

    void Start()
    {
        var buttons = GetComponentsInChildren<Button>();
        foreach (var b in buttons)
        {
            // A new Navigation leaves left and right empty. Up and down keep any links set in the
            // Inspector and fall back to the nearest selectable otherwise.
            Navigation customNav = new Navigation();
            customNav.mode = Navigation.Mode.Explicit;
            customNav.selectOnUp = (b.navigation.selectOnUp == null ? b.FindSelectableOnUp() : b.navigation.selectOnUp);
            customNav.selectOnDown = (b.navigation.selectOnDown == null ? b.FindSelectableOnDown() : b.navigation.selectOnDown);
            b.navigation = customNav;
        }
    }

    void OnDisable()
    {
        PlayerController.Instance.Player.controllers.maps.SetMapsEnabled(true, "Default");
        // Restores the game's configured time scale, not necessarily 1.
        Time.timeScale = GameManager.TimeScaler;
        if (EventSystem.current)
        {
            EventSystem.current.SetSelectedGameObject(_lastSelected);
        }
        if (playerSounds.source)
        {
            playerSounds.source.volume = currentVolume;
        }
    }

    /// <summary>
    /// Works only offline. A full weekend reloads the Game scene and starts qualification when it
    /// is not running, and other modes reload the active scene.
    /// </summary>
    public void Restart()
    {
        if (!PhotonNetwork.OfflineMode) return;

        var randomAudioPlayer = FindObjectOfType<RandomAudioPlayer>();
        if (randomAudioPlayer)
            randomAudioPlayer.GetComponent<AudioSource>().Stop();
        if (GameManager.FullWeekend)
        {
            var bestHumanPlace = GameManager.Instance.Scores.OrderByDescending(e => e.Score).ToList().FindIndex(e => e.AI == false);
            if (FullWeekQualification.startQualification)
            {
                SceneManager.LoadScene("Game");
            }
            else if (bestHumanPlace < 50 && FullWeekQualification.startQualification)
            {
                FullWeekQualification.startQualification = false;
                SceneManager.LoadScene("Game");
            }
            else if (!FullWeekQualification.startQualification)
            {
                FullWeekQualification.startQualification = true;
                SceneManager.LoadScene("Game");
            }
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }

    public void Resume()
    {
        CanvasManager.Instance.PauseMenu.SetActive(false);
    }

    public void LoadScene(string name)
    {
        if (PhotonNetwork.OfflineMode)
        {
            // With no saved mode, this simply loads the requested scene.
            if (string.IsNullOrEmpty(GameManager.LastMode))
            {
                SceneManager.LoadScene(name);
            }
            else
            {
                // The tutorial and training flags are cleared, and the mode flags are then set
                // from substrings of LastMode. Campaign, Tournament and FullWeekend are only ever
                // set to true here.
                GameManager.NormalTutorial = false;
                GameManager.RealisticTutorial = false;
                GameManager.Training = false;


                if (GameManager.LastMode.Contains("Campaign"))
                    GameManager.Campaign = true;
                if (GameManager.LastMode.Contains("Tournament"))
                    GameManager.Tournament = true;
                if (GameManager.LastMode.Contains("FullWeekend"))
                {
                    GameManager.FullWeekend = true;
                }
                if (GameManager.LastMode.Contains("Training"))
                    GameManager.Training = true;

                // Restarts from the first stage with the saved AI count, player count and stage
                // list. LastMode is then cleared, so the next call loads the named scene.
                GameManager.StageId = 0;
                GameManager.AIPlayersNumber = GameManager.LastAI;
                GameManager.PlayersNumber = GameManager.LastPlayers;
                GameManager.Stages = GameManager.LastStages;
                GameManager.LastMode = string.Empty;

                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        else
        {
            // Online, the name argument is not used. The client leaves the room and closes the
            // pause menu.
            if (PhotonNetwork.InRoom)
            {
                PhotonNetwork.LeaveRoom();
            }
            Resume();
        }
    }
}
