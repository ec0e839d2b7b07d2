/*
 * Loads one language's key/value strings from a JSON file in streaming assets into a dictionary
 * held by a persistent singleton. The system language picks the file: Spanish, Italian, or English
 * for anything else. GetLocalizedValue serves lookups, and GetIsReady tells startup code the load
 * has run.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// JsonUtility fills this from JSON shaped like {"items":[{"key":"loading","value":"..."}]}.
/// </summary>
[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;

    private Dictionary<string, string> localizedText;
    private bool isReady = false;
    private string missingTextString = "Localized text not found";

    public void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            LoadLocalizedText("localizedText_es.json");
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            LoadLocalizedText("localizedText_it.json");
        }
        else
        {
            LoadLocalizedText("localizedText_en.json");
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void LoadLocalizedText(string fileName)
    {
        string filePath = string.Empty;

        // On Android the streaming assets sit inside the app package, where File cannot read them.
        // The bytes are fetched with WWW, waited for in a loop, written to db.json under
        // persistentDataPath, and read from that copy.
        if (Application.platform == RuntimePlatform.Android)
        {
            string filePathFull = Path.Combine(Application.streamingAssetsPath, fileName);
            WWW reader = new WWW(filePathFull);
            while (!reader.isDone) { }

            string filePathBase = Application.persistentDataPath + "/db.json";
            System.IO.File.WriteAllBytes(filePathBase, reader.bytes);

            filePath = filePathBase;
        }
        else
        {
            filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        }

        localizedText = new Dictionary<string, string>();

        // A missing file leaves the dictionary empty, so every lookup returns missingTextString.
        // Duplicate keys in the file make Add throw.
        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            var loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.items.Length; i++)
            {
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }
        }

        isReady = true;
    }

    /// <summary>
    /// Needs LoadLocalizedText to have run first; before that, localizedText is null.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        var result = missingTextString;

        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
