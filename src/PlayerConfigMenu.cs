/*
 * Toggles between the main menu and the player setup view, and returns from a single player's
 * configuration to the setup view.
 */
using UnityEngine;

public class PlayerConfigMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject playerConfigPanel;
    public GameObject scrollsViewsSection;
    public GameObject configurationSection;
    bool switchMenu = false;

    public void MainMenuToConfigPanel()
    {
        // Each call flips the state, so the same button both opens and closes the setup panel.
        switchMenu = !switchMenu;
        mainMenu.SetActive(!switchMenu);
        playerConfigPanel.SetActive(switchMenu);
        scrollsViewsSection.SetActive(switchMenu);
    }

    public void BackToConfigPanel()
    {
        configurationSection.SetActive(false);
        playerConfigPanel.SetActive(true);
        scrollsViewsSection.SetActive(true);
    }
}
