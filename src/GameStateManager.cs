/*
 * Keeps two persistent settings objects. GameState holds display, sound and calibration settings,
 * and Game2State holds zero-reference vectors and a rolling list of ten records. GameStateManager
 * starts a static default instance of each, and in Start replaces them with what BinaryFormatter
 * reads from two files under Application.persistentDataPath, or writes the defaults out when a
 * file is absent. Other scripts read and change SavedGame and Saved2Game directly and call the
 * matching Save method to persist them. GetIsReady turns true only after both loads have finished,
 * and StartupManager waits on it before leaving the loading scene.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Assets;
using Assets.Scripts.Utils;

/// <summary>
/// BinaryFormatter needs this attribute, and every field type in the graph, including RecordItem
/// and SerializableVector3, must be serializable too, or Save throws.
/// </summary>
[System.Serializable]
public class Game2State
{
    public static Game2State Instance;

    public SerializableVector3 ZeroReferenceLandscapeLeftVector;
    public SerializableVector3 ZeroReferenceLandscapeRightVector;
    public SerializableVector3 ZeroReferenceLandscapeFaceUpVector;
    public SerializableVector3 ZeroReferencePortraitUpVector;
    public SerializableVector3 ZeroReferencePortraitDownVector;
    public SerializableVector3 ZeroReferencePortraitFaceUpVector;
    public bool IsEnabledRefLandscapeLeft;
    public bool IsEnabledRefLandscapeRight;
    public bool IsEnabledRefPortraitUp;
    public bool IsEnabledRefPortraitDown;
    public string ReferenceOrientation;
    public string VerticalReferenceOrientation;

    public System.Collections.Generic.List<RecordItem> RecordList;
    /// <summary>
    /// Number of filled record slots, and the slot the next AddRecord writes to; slots from here to
    /// the end hold blank RecordItems.
    /// </summary>
    public int RecordListIndex;

    public Game2State()
    {
        ZeroReferenceLandscapeLeftVector = Vector3.zero;
        ZeroReferenceLandscapeRightVector = Vector3.zero;
        ZeroReferenceLandscapeFaceUpVector = Vector3.zero;
        ZeroReferencePortraitUpVector = Vector3.zero;
        ZeroReferencePortraitDownVector = Vector3.zero;
        ZeroReferencePortraitFaceUpVector = Vector3.zero;
        IsEnabledRefLandscapeLeft = false;
        IsEnabledRefLandscapeRight = false;
        IsEnabledRefPortraitUp = false;
        IsEnabledRefPortraitDown = false;
        ReferenceOrientation = string.Empty;
        VerticalReferenceOrientation = string.Empty;
        RecordList = new System.Collections.Generic.List<RecordItem>();

        // Pre-fills ten blank slots, so RecordList.Count is ten from the start, and AddRecord and
        // DeleteRecord keep it there.
        for (var i = 0; i < 10; i++)
        {
            var item = new RecordItem();
            RecordList.Add(item);
        }

        RecordListIndex = 0;
    }

    /// <summary>
    /// Writes at RecordListIndex and advances it. Once all ten slots are used, the index is 10:
    /// slot 0 is removed, the rest shift down to 0..8, a blank is appended, the index drops to 9,
    /// the new record lands there and the index returns to 10. The list thus keeps the latest ten,
    /// oldest first.
    /// </summary>
    public void AddRecord(RecordItem record)
    {
        if (RecordListIndex >= RecordList.Count)
        {
            RecordList.RemoveAt(0);
            RecordList.Add(new RecordItem());
            RecordListIndex--;
        }

        RecordList[RecordListIndex++] = record;
    }

    /// <summary>
    /// Removes the entry and shifts later ones down, then appends a blank to keep ten slots.
    /// Indices at or past Count are ignored, and a negative index makes RemoveAt throw.
    /// </summary>
    public void DeleteRecord(int index)
    {
        if (RecordList.Count > index)
        {
            RecordList.RemoveAt(index);
            RecordList.Add(new RecordItem());
            RecordListIndex--;
        }
    }
}

/// <summary>
/// Defaults for a new install. Mode, BubbleColor and OrientationType hold toggle names; InitGame
/// looks up BubbleColor as a child name under the color panel.
/// </summary>
[System.Serializable]
public class GameState
{
    public static GameState Instance;

    public float CurrentAngleOffset;
    public float CurrentAngle2Offset;

    public string Mode;
    public string BubbleColor;
    public string OrientationType;

    public bool ScreenOn;
    public bool BeepEnabled;
    public System.Collections.Generic.List<SoundAngleItem> SoundAngleList;

    public SerializableVector3 CalibrateFaceUpVector;
    public SerializableVector3 CalibrateLandscapeLeftVector;
    public SerializableVector3 CalibrateLandscapeRightVector;
    public SerializableVector3 CalibratePortraitUpVector;
    public SerializableVector3 CalibratePortraitDownVector;

    public int VersionNumber;
    public string Version;

    public GameState()
    {
        CurrentAngleOffset = 0f;
        CurrentAngle2Offset = 0f;
        Mode = "DegToggle";
        BubbleColor = "YellowToggle";
        OrientationType = "AutomaticToggle";
        ScreenOn = true;
        BeepEnabled = true;
        SoundAngleList = new System.Collections.Generic.List<SoundAngleItem>();
        SoundAngleList.Add(new SoundAngleItem{Angle = 0, EnabledAngle = false});
        SoundAngleList.Add(new SoundAngleItem {Angle = 15, EnabledAngle = false });
        SoundAngleList.Add(new SoundAngleItem{ Angle = 30, EnabledAngle = false });
        SoundAngleList.Add(new SoundAngleItem{ Angle = 45, EnabledAngle = false });

        CalibrateFaceUpVector = Vector3.zero;
        CalibrateLandscapeLeftVector = Vector3.zero;
        CalibrateLandscapeRightVector = Vector3.zero;
        CalibratePortraitUpVector = Vector3.zero;
        CalibratePortraitDownVector = Vector3.zero;
        VersionNumber = 6;
        Version = "2.0.0";
    }
}

public class GameStateManager : MonoBehaviour
{
    public static GameStateManager Instance;

    /// <summary>
    /// Load assigns a new object here, so read this field each time rather than keeping a reference
    /// taken before Start.
    /// </summary>
    public static GameState SavedGame = new GameState();
    /// <summary>
    /// Set only at the end of LoadGameState, so an exception while reading leaves it, and
    /// GetIsReady, false.
    /// </summary>
    private static bool isReady = false;

    public static Game2State Saved2Game = new Game2State();
    private static bool isReady2 = false;

    // Use this for initialization
    public void Start()
    {
        LoadGameState();
        LoadGame2State();
    }

    // Awake is called at application start
    private void Awake()
    {
        // The first instance is kept across scene loads; a later copy destroys its own GameObject.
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

    public static void SaveGameState()
    {
        // File.Create truncates any existing file, so each save rewrites the whole object graph.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/bl3d10.gd");
        bf.Serialize(file, SavedGame);
        file.Close();
    }

    public static void LoadGameState()
    {
        if (File.Exists(Application.persistentDataPath + "/bl3d10.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/bl3d10.gd", FileMode.Open);
            SavedGame = (GameState)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            // With no file yet, the current defaults are written so the next launch finds one.
            SaveGameState();
        }

        isReady = true;
    }

   public static void SaveGame2State()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/bl3d2v1.gd");
        bf.Serialize(file, Saved2Game);
        file.Close();
    }

    public static void LoadGame2State()
    {
        if (File.Exists(Application.persistentDataPath + "/bl3d2v1.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/bl3d2v1.gd", FileMode.Open);
            Saved2Game = (Game2State)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            SaveGame2State();
        }

        isReady2 = true;
    }

    public bool GetIsReady()
    {
        return isReady && isReady2;
    }
}
