/*
 * Keeps one purchase flag in the static BoughtGame and stores it as a single boolean in a binary
 * file under the persistent data path. Start loads the file and sets the ready flag even when no
 * file exists. Callers must call SaveBoughtState after changing BoughtGame.Bought.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class BoughtState
{
	public BoughtState()
	{
		Bought = false;
	}

	public bool Bought { get; set; }
}

public class BoughtStateManager : MonoBehaviour
{
	public static BoughtStateManager Instance;
	
	public static BoughtState BoughtGame = new BoughtState();

	private static bool isReady = false;

	public void Start()
	{
		LoadBoughtState();
	}
	
	void Awake()
	{		
		// The first instance becomes Instance, and any later duplicate destroys its own
		// GameObject.
		if (Instance == null)
    		Instance = this;
 		else if (Instance != this)
    		Destroy(gameObject);
 		DontDestroyOnLoad(gameObject);
	}
   	
   	public static void SaveBoughtState()
	{      	    		
		FileStream file = File.Create(Application.persistentDataPath + "/" + "bought" + ".gd"); 
		BinaryWriter writer = new BinaryWriter(file);
		writer.Write(BoughtGame.Bought);
		writer.Close();					
	}
	
	public static void LoadBoughtState()
	{
		if(File.Exists(Application.persistentDataPath + "/" + "bought" + ".gd"))
		{		
			FileStream file = File.Open(Application.persistentDataPath + "/" + "bought" + ".gd", FileMode.Open);
			BinaryReader reader = new BinaryReader(file);
			// BoughtGame is replaced with a new object, so code holding the old reference will not
			// see the loaded value.
			BoughtGame = new BoughtState();
			BoughtGame.Bought = reader.ReadBoolean();
			reader.Close();
		}
        isReady = true;
    }
    
    public bool GetIsReady()
    {
    	return isReady;
    }	
}
