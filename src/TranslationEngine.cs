using Translation;
using UnityEngine;

/// <summary>
/// Holds the translator for the chosen language; one instance lives across scene loads.
/// </summary>
public class TranslationEngine : MonoBehaviour
{
    static TranslationEngine instance;

    public Translator Trans = new Translator("English");

    /// <summary>
    /// Made on first use, so it is there before any label reads it.
    /// </summary>
    public static TranslationEngine Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject holder = new GameObject("TranslationEngine");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<TranslationEngine>();
            }
            return instance;
        }
    }

    public void SelectLanguage(string language)
    {
        Trans = new Translator(language);
    }
}
