/*
 * Fills a dropdown with the translation engine's languages, each shown with a sprite loaded from
 * Resources/Languages/<name>. It restores and applies the saved choice on start, and applies and
 * saves each new pick. ListExtension shuffles any list in place.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LanguageChanger : MonoBehaviour
{
    public Dropdown LanguageDropdown;

    /// <summary>
    /// Kept in the same order as the dropdown options, so an option index selects its language
    /// directly.
    /// </summary>
    string[] languages;

    void Start()
    {
        languages = TranslationEngine.Instance.Trans.GetAvailableLanguages();

        LanguageDropdown.ClearOptions();
        List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();

        for (int i = 0; i < languages.Length; i++)
        {
            list.Add(new Dropdown.OptionData(languages[i], image: Resources.Load<Sprite>($"Languages/{languages[i]}")));
        }
        LanguageDropdown.AddOptions(list);
        LanguageDropdown.value = SaveManager.Get("Language", 0);
        LanguageDropdown.RefreshShownValue();

        TranslationEngine.Instance.SelectLanguage(languages[SaveManager.Get("Language", 0)]);
    }

    public void SetLanguage(int lang)
    {
        TranslationEngine.Instance.SelectLanguage(languages[lang]);

        SaveManager.Set("Language", lang);
    }
}

public static class ListExtension
{
    private static System.Random rng = new System.Random();

    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // k runs from 0 to n inclusive, so an element may stay where it is; e.g. with n now 2,
            // k is 0, 1 or 2.
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
