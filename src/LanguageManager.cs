/*
 * Localizes UI text in two ways: text components registered in LocalizableTexts have their content
 * replaced from a JSON table picked by language, and static properties return hard-coded labels
 * for the current language. Awake restores the language saved in player preferences, or detects it
 * from the system language on first launch. SelectLanguage both loads a language and saves the
 * choice. The static language index changes only when a known code is loaded in play mode, and
 * every static property reads it through CurrentLanguage. Two Debug helpers give ids to the
 * registered texts and write their current text to a file, using the same JSON shape the loader
 * parses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Root object for the JSON tables. JsonUtility cannot take a bare list as the top-level value, so
/// saving and loading both go through this wrapper and its public list field.
/// </summary>
[Serializable]
class LocalizedStringManager
{
    public List<LocalizedString> LocalizedItems = new List<LocalizedString>();
}

[Serializable]
public class LocalizedString
{
    /// <summary>
    /// Key compared with LocalizedText.UniqueId when a table is applied.
    /// </summary>
    public string UniqueId;
    /// <summary>
    /// Text shown for that key in the table's language.
    /// </summary>
    public string Value;

    public LocalizedString(string uniqueId, string value)
    {
        UniqueId = uniqueId;
        Value = value;
    }
}

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// File name inside Application.persistentDataPath that SaveAllDefaultTexts writes to.
    /// </summary>
    const string saveFilename = "lngs_.txt";

    /// <summary>
    /// Static, so every instance and other classes share one value without needing an instance. It
    /// stays 0 until a known code is loaded, and the static label properties cast it to
    /// LanguageCode.
    /// </summary>
    static int m_CurrentLanguage = 0;
    public static int CurrentLanguage { get { return m_CurrentLanguage; } }

    /// <summary>
    /// Assigned in Awake; if several managers wake, the last one to run is kept.
    /// </summary>
    public static LanguageManager Instance;

    public string JSONToLoad;
    /// <summary>
    /// Per-language tables in the LocalizedStringManager shape, chosen by
    /// LoadLanguage(LanguageCode). An empty field leaves the texts as they are but still makes that
    /// language current.
    /// </summary>
    public string JSON_EN;
    public string JSON_FR;
    public string JSON_ES;
    public string JSON_IT;
    public string JSON_DE;

    /// <summary>
    /// Components a table can rewrite. They are matched by UniqueId, so a text needs an id that
    /// appears in the table before loading can change it.
    /// </summary>
    public List<LocalizedText> LocalizableTexts = new List<LocalizedText>();


    /// <summary>
    /// Steps through five indices and wraps: from 4 the next value is 5, which resets to 0. Because
    /// it goes through SelectLanguage, the new choice is saved as well as loaded.
    /// </summary>
    public void SwitchLanguage()
    {
        int nextLangue = LanguageManager.m_CurrentLanguage + 1;

        if (nextLangue > 4)
            nextLangue = 0;

        SelectLanguage((LanguageCode)nextLangue);
    }


    /// <summary>
    /// Stores the code under the SelectedLanguage key so that Awake restores it on the next run.
    /// The key is written even when LoadLanguage refuses the call outside play mode.
    /// </summary>
    void SelectLanguage(LanguageCode code)
    {
        Debug.Log("SZRRINGF LANGUAGE " + code.ToString());
        LoadLanguage(code);
        PlayerPrefs.SetInt("SelectedLanguage", (int)code);
    }

    /// <summary>
    /// Maps the device language to a supported code, and any other language falls back to English.
    /// Going through SelectLanguage saves the result, so detection runs only while nothing has been
    /// saved.
    /// </summary>
    void TryDetectLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                SelectLanguage(LanguageCode.FRENCH);
                break;
            case SystemLanguage.Spanish:
                SelectLanguage(LanguageCode.SPANISH);
                break;
            case SystemLanguage.Italian:
                SelectLanguage(LanguageCode.ITALIAN);
                break;
            case SystemLanguage.German:
                SelectLanguage(LanguageCode.GERMAN);
                break;
            default:
                SelectLanguage(LanguageCode.ENGLISH);
                break;
        }
    }

    #region Unity Functions
    void Awake()
    {
        Instance = this;

        // -1 is the value returned when the key has never been set, which marks a first launch.
        int savedCode = PlayerPrefs.GetInt("SelectedLanguage", -1);
        if (savedCode == -1)
        {
            TryDetectLanguage();
        }
        else
        {
            // A saved code is loaded directly and is not saved again.
            LoadLanguage((LanguageCode)savedCode);
        }
    }




    #endregion


    #region Debug

    /// <summary>
    /// Gives an id to each text that lacks one, and texts showing identical text share one id. The
    /// inner scan stops at the first text in list order with the same text. An earlier text there
    /// already has an id, which is copied. When the first match is the text itself, its id is still
    /// empty, so the call below creates a new GUID. Example: two texts both showing "PLAY" with
    /// empty ids end up with one GUID, made for the first and copied to the second.
    /// </summary>
    public void AttributeAllIds()
    {
        foreach (var text in LocalizableTexts)
        {
            if (string.IsNullOrEmpty(text.UniqueId))
            {
                foreach (var otherText in LocalizableTexts)
                {
                    if (string.Equals(text.DefaultValue, otherText.DefaultValue))
                    {
                        text.AttributeUniqueId(otherText.UniqueId);
                        break;
                    }
                }
                // Does nothing when an id was copied above, because AttributeUniqueId() only fills
                // an empty id.
                text.AttributeUniqueId();
            }
        }
    }

    public static string GetSaveFilePath()
    {
        // The persistent data folder is writable at runtime on each platform Unity targets.
        return Path.Combine(Application.persistentDataPath, saveFilename);
    }

    /// <summary>
    /// Writes each registered text's id and its current on-screen text as a table the loader can
    /// read. Run AttributeAllIds first, since empty ids are written as they are. DefaultValue reads
    /// the live Text, so running this after a language has loaded records that language instead of
    /// the scene's own text.
    /// </summary>
    public void SaveAllDefaultTexts()
    {
        Debug.Log("Saving Default Texts...");
        List<LocalizedString> texts = new List<LocalizedString>();

        // Iterates over a copy of the list, so the loop works on a fixed snapshot.
        List<LocalizedText> alltexts = new List<LocalizedText>(LocalizableTexts);

        Debug.Log("Found " + alltexts.Count + " texts to localize");

        foreach (var text in alltexts)
        {
            texts.Add(new LocalizedString(text.UniqueId, text.DefaultValue));
        }

        // File.Create replaces any earlier file at this path.
        var fs = File.Create(GetSaveFilePath());

        LocalizedStringManager stringCollection = new LocalizedStringManager();

        foreach (var item in texts)
        {
            stringCollection.LocalizedItems.Add(item);
        }

        string json = JsonUtility.ToJson(stringCollection);
        Debug.Log(json);
        // The writer wraps fs, so disposing it flushes the JSON and closes the file.
        using (var sw = new StreamWriter(fs))
        {
            sw.Write(json);
            sw.Close();
            sw.Dispose();
        }
        Debug.Log("Saved to " + GetSaveFilePath());
        fs.Close();
    }

    #endregion

    /// <summary>
    /// Applies one table. For each registered text, the first entry with an equal UniqueId sets its
    /// text. Texts with no matching entry keep what they already show, so a partial table leaves a
    /// mix of languages. Each text rescans the whole entry list, so the cost is the number of texts
    /// times the number of entries.
    /// </summary>
    public void LoadLanguage(string json)
    {
        Debug.Log("About to load json : " + json);
        // Empty input returns before parsing and leaves every text unchanged.
        if (string.IsNullOrEmpty(json))
        {
            Debug.LogWarning("json is null. Aborting");
            return;
        }

        var stringCollection = JsonUtility.FromJson<LocalizedStringManager>(json);
        int localizedStringCount = 0;
        for (int i = 0; i < LocalizableTexts.Count; i++)
        {
            foreach (var item in stringCollection.LocalizedItems)
            {
                if (string.Equals(item.UniqueId, LocalizableTexts[i].UniqueId))
                {
                    LocalizableTexts[i].SetValue(item.Value);
                    localizedStringCount++;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Outside play mode it logs an error and changes neither the texts nor the index. For a known
    /// code the table is applied first and the index is updated after it. Any other value falls to
    /// the empty default and changes nothing.
    /// </summary>
    public void LoadLanguage(LanguageCode LanguageToLoad)
    {
        if (!Application.isPlaying)
        {
            Debug.LogError("Can only switch language while playing.");
            return;
        }
        switch (LanguageToLoad)
        {
            case LanguageCode.ENGLISH:
                LoadLanguage(JSON_EN);
                m_CurrentLanguage = (int)LanguageToLoad;
                break;
            case LanguageCode.FRENCH:
                LoadLanguage(JSON_FR);
                m_CurrentLanguage = (int)LanguageToLoad;
                break;
            case LanguageCode.SPANISH:
                LoadLanguage(JSON_ES);
                m_CurrentLanguage = (int)LanguageToLoad;
                break;
            case LanguageCode.ITALIAN:
                LoadLanguage(JSON_IT);
                m_CurrentLanguage = (int)LanguageToLoad;
                break;
            case LanguageCode.GERMAN:
                LoadLanguage(JSON_DE);
                m_CurrentLanguage = (int)LanguageToLoad;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hard-coded labels for code to read directly. They follow the current index and do not depend
    /// on the JSON tables. The default label stacked on the English case sends any index outside
    /// the five codes to the English text.
    /// </summary>
    public static string LocalizedText_Equip
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "EQUIP";
                case LanguageCode.SPANISH: return "EQUIPAR";
                case LanguageCode.ITALIAN: return "EQUIP";
                case LanguageCode.GERMAN: return "AUSRUSTEN";
                case LanguageCode.FRENCH: return "EQUIPER";
            }
        }
    }
    /// <summary>
    /// Each getter reads the index again on every call, so a caller that keeps the returned string
    /// shows the old language until it reads the property again.
    /// </summary>
    public static string LocalizedText_Get
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "GET";
                case LanguageCode.SPANISH: return "OBTENER";
                case LanguageCode.ITALIAN: return "OTTENERE";
                case LanguageCode.GERMAN: return "BEKOMMEN";
                case LanguageCode.FRENCH: return "OBTENIR";
            }
        }
    }
    public static string LocalizedText_Buy
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "BUY";
                case LanguageCode.SPANISH: return "COMPRAR";
                case LanguageCode.ITALIAN: return "ACQUISTARE";
                case LanguageCode.GERMAN: return "KAUFEN";
                case LanguageCode.FRENCH: return "ACHETER";
            }
        }
    }

    public static string LocalizedText_Remaining
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Remaining";
                case LanguageCode.SPANISH: return "Restante";
                case LanguageCode.ITALIAN: return "Residuo";
                case LanguageCode.GERMAN: return "Ubrig";
                case LanguageCode.FRENCH: return "Restant";
            }
        }
    }

    public static string LocalizedText_Days
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Days";
                case LanguageCode.SPANISH: return "Dias";
                case LanguageCode.ITALIAN: return "Giorni";
                case LanguageCode.GERMAN: return "Tage";
                case LanguageCode.FRENCH: return "Jours";
            }
        }
    }
    /// <summary>
    /// A language change made through the JSON tables does not alter these strings; a new
    /// translation must be added to each switch.
    /// </summary>
    public static string LocalizedText_TutoMessage1
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "TAP TO MOVE";
                case LanguageCode.SPANISH: return "Puntee para avanzar";
                case LanguageCode.ITALIAN: return "Tocca lo schermo per avanzare";
                case LanguageCode.GERMAN: return "Tippen Sie bewegen";
                case LanguageCode.FRENCH: return "Tap pour avancer";
            }
        }
    }
    public static string LocalizedText_TutoMessage2
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Swipe to go right";
                case LanguageCode.SPANISH: return "Deslice para ir a la derecha";
                case LanguageCode.ITALIAN: return "Fai scivolare il dito per andare a destra";
                case LanguageCode.GERMAN: return "Schieben Sie gehen rechts";
                case LanguageCode.FRENCH: return "Glisse pour aller a droite";
            }
        }
    }

    public static string LocalizedText_TutoMessage3
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Avoid red cases";
                case LanguageCode.SPANISH: return "Evite los casos rojas";
                case LanguageCode.ITALIAN: return "Evita i quadrati rossi";
                case LanguageCode.GERMAN: return "Vermeiden Sie die rot Falle";
                case LanguageCode.FRENCH: return "Evite les cases rouges";
            }
        }
    }
    public static string LocalizedText_TutoMessage4
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                case LanguageCode.ENGLISH: return "Hide in the bushes";
                case LanguageCode.SPANISH: return "Esconderse en los arbustos";
                case LanguageCode.ITALIAN: return "Nasconditi nel cespuglio";
                case LanguageCode.GERMAN: return "Verstecken sich den Buschen";
                case LanguageCode.FRENCH: return "Cache toi dans le buisson";
                default: return "Hide in the bushess";
            }
        }
    }

    public static string LocalizedText_TutoMessage5
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Hold to Dash";
                case LanguageCode.SPANISH: return "Mantenga a dash";
                case LanguageCode.ITALIAN: return "Tieni premuto per fare un Dash";
                case LanguageCode.GERMAN: return "Pfelgen dash";
                case LanguageCode.FRENCH: return "Maintiens pour faire un Dash";
            }
        }
    }
    public static string LocalizedText_TutoMessage6
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Congratulations";
                case LanguageCode.SPANISH: return "Felicitaciones";
                case LanguageCode.ITALIAN: return "Congratulazioni";
                case LanguageCode.GERMAN: return "Gut gemacht";
                case LanguageCode.FRENCH: return "Felicitations";
            }
        }
    }
    public static string LocalizedText_SkipTutorial
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Skip Tutorial";
                case LanguageCode.SPANISH: return "Saltar tutorial";
                case LanguageCode.ITALIAN: return "ignorare Tutorial";
                case LanguageCode.GERMAN: return "Lernprogramm uberspringen";
                case LanguageCode.FRENCH: return "Ignorer tutoriel";
            }
        }
    }
    public static string LocalizedText_Loading
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "LOADING";
                case LanguageCode.SPANISH: return "CARGANDO";
                case LanguageCode.ITALIAN: return "CARICAMENTOka";
                case LanguageCode.GERMAN: return "WIRD GELADEN";
                case LanguageCode.FRENCH: return "CHARGEMENT";
            }
        }
    }
    public static string LocalizedText_HowToPlay
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "HOW TO PLAY";
                case LanguageCode.SPANISH: return "como jugar";
                case LanguageCode.ITALIAN: return "come giocare";
                case LanguageCode.GERMAN: return "Spielanleitung";
                case LanguageCode.FRENCH: return "TUTORIEL";
            }
        }
    }
    /// <summary>
    /// The six-hour figure is fixed text in every language and is not computed from any timer here.
    /// </summary>
    public static string LocalizedText_MagicChestCooldown
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "Next Magic Chest in 6 hours";
                case LanguageCode.SPANISH: return "Siguiente Magico Cofre en 6 horas";
                case LanguageCode.ITALIAN: return "Successivo Magic Baule in 6 ore";
                case LanguageCode.GERMAN: return "Weiter Magic Box in 6 Stunden";
                case LanguageCode.FRENCH: return "Prochain Coffre Magique dans 6 heures";
            }
        }
    }

    public static string LocalizedText_MagicChestNotificationTicker
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                case LanguageCode.ENGLISH: return "Magic Chest Available!";
                case LanguageCode.SPANISH: return "Magico Cofre Disponible";
                case LanguageCode.ITALIAN: return "Cassa Magica a disposizione";
                case LanguageCode.GERMAN:  return "Magic Box nerreichbar";
                case LanguageCode.FRENCH: return "Coffre Magique Disponible!";
                default: return "Next Magic Chest in 6 hours";
            }
        }
    }

    public static string LocalizedText_MagicChestNotificationText
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return "A free Magic Chest is waiting for you!";
                case LanguageCode.SPANISH: return "Un Magico Cofre libre esta esperando!";
                case LanguageCode.ITALIAN: return "Una cassa magica gratuito vi aspetta!";
                case LanguageCode.GERMAN: return "Eine freie Magic Box wartet auf Sie!";
                case LanguageCode.FRENCH: return "Un Coffre Magique gratuit vous attend!";
            }
        }
    }

    /// <summary>
    /// The "\n" in some entries makes the label break over two lines.
    /// </summary>
    public static string LocalizedText_Connexion
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                case LanguageCode.ENGLISH:  return "Log\nin";
                case LanguageCode.SPANISH:  return "iniciar\nsesion";
                case LanguageCode.ITALIAN:  return "accesso";
                case LanguageCode.GERMAN:   return "Einloggen";
                case LanguageCode.FRENCH:   return "Connexion";
                default:                    return "Log\nIn";
            }
        }
    }

    /// <summary>
    /// As in the login label, a newline splits some entries over two lines.
    /// </summary>
    public static string LocalizedText_Deconnexion
    {
        get
        {
            switch ((LanguageCode)CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH:  return "Sign\nout";
                case LanguageCode.SPANISH:  return "cerrar\nsesion";
                case LanguageCode.ITALIAN:  return "Disconnettersi";
                case LanguageCode.GERMAN:   return "Ausloggen";
                case LanguageCode.FRENCH:   return "Deconnexion";
            }
        }
    }
}
