/*
 * Swaps the main menu panel for the options and graphics panels, and GoBack restores exactly the
 * opposite state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject menuPanel;
    [SerializeField]
    private GameObject optionsPanel;
    [SerializeField]
    private GameObject graphicsOptions;

    public void SwitchPanels()
    {
        menuPanel.SetActive(false);
        optionsPanel.SetActive(true);
        graphicsOptions.SetActive(true);
    }

    public void GoBack()
    {
        menuPanel.SetActive(true);
        optionsPanel.SetActive(false);
        graphicsOptions.SetActive(false);
    }
}
