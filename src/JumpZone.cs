/*
 * Trigger area that assigns its zone to a player entering it. Entering the HS zone while neither
 * landing nor flying counts as a failed jump: all the player's animators play "Bad Fly", an effect
 * for the stage type plays, and the state becomes Flying. Because Flying is excluded, the branch
 * cannot fire again on a later entry. In a tutorial run the last tutorial panel is shown and the
 * scene reloads three seconds later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;

public class JumpZone : MonoBehaviour
{
    public PlayerController.Zone Zone;
	
    private void OnTriggerEnter2D(Collider2D col)
    {
        PlayerController playerController = col.GetComponent<PlayerController>();

        if (playerController)
        {
            playerController.PlayerZone = Zone;
        
            if (Zone == PlayerController.Zone.HS && playerController.ActualState != PlayerController.State.Landing && playerController.ActualState != PlayerController.State.Flying)
            {
                foreach(Animator an in playerController.Animators)
                {
                    an.Play("Bad Fly");
                }

                Effects ef = playerController.GetComponent<Effects>();
                switch (ef._stageType)
                {
                    case Effects.StageType.Winter:
                        ef.AnimatorEffects.Play("JumpWinter");

                        // The hill effect is moved to the player's position and parented to that
                        // point so it stays with it.
                        ef.point.transform.position = ef.playerPosition.transform.position;

                        ef.AnimatorHillEffects.transform.parent = ef.point.transform;
                        ef.AnimatorHillEffects.Play("HillWinterJump");
                        break;
                    case Effects.StageType.Summer:
                        ef.AnimatorEffects.Play("JumpSummer");
                        break;
                    case Effects.StageType.Special:
                        ef.AnimatorEffects.Play("JumpSpecial");
                        break;
                }

                playerController.ActualState = PlayerController.State.Flying;

                if (GameManager.NormalTutorial || GameManager.RealisticTutorial)
                {
                    GameManager.Instance.Tutorial.SetActive(false);
                    GameManager.Instance.TutorialPanels.Last().SetActive(true);
                    // Invoke looks the method up by name, so renaming RestartTut silently stops
                    // the reload.
                    Invoke("RestartTut", 3);
                }
            }
        }
    }

    // Loading the active scene again starts the tutorial from the beginning.
    private void RestartTut()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
