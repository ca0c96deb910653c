/*
 * Keeps one GameData record for the session and saves it with BinaryFormatter to GameData.dat
 * under Application.persistentDataPath. The first instance to wake becomes the static PlayerData
 * and survives scene loads; later copies destroy themselves. Start builds the formatter, limited
 * by GameDataBinder to the GameData type, and then loads the file. Saving happens when the app
 * pauses or quits while m_saveState is set. Other controllers read and change the fields through
 * the getters and setters, and the high score also feeds Google Play and the advert cadence.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Soomla.Store;

[System.Serializable]
public class GameData
{
	public bool    googlePlay_startUpCancel;
	public bool    sound_soundFX;
	public bool    sound_musicFx;
	public int     player_highScore;
	public int     player_gameSessions;
}

/// <summary>
/// Lets deserialization resolve only GameData, matched by full type name with the assembly name
/// ignored. Any other type in the stream throws SerializationException, which propagates out of
/// Load.
/// </summary>
sealed class GameDataBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		if (typeName == typeof(GameData).FullName)
			return typeof(GameData);
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}

public class PlayerDataController : MonoBehaviour {

	public bool m_saveState = true;
	/// <summary>
	/// When set in the inspector, Start deletes the save file before loading, so the session begins
	/// with default values.
	/// </summary>
	public bool m_DeleteState;

	private static PlayerDataController m_playerDataController = null;
	public  static PlayerDataController PlayerData
	{
		get { return m_playerDataController; }
	}

	private bool			 m_gameLoaded;

	private GameData 	     gameData;
	private BinaryFormatter  binaryFormatter;
	private FileStream       file;
	/// <summary>
	/// Set by Load when the file is found; Save uses it to choose between creating and opening the
	/// file.
	/// </summary>
	private bool             SaveFileExists;

	//##########################
	//#####  Unity Code  #######
	//##########################

	void Awake()
	{
		if(m_playerDataController != null)
		{
			Destroy (gameObject);
			return;
		}
		m_playerDataController = GetComponent<PlayerDataController> ();
		DontDestroyOnLoad(m_playerDataController);

	}

	void Start ()
	{
		if(m_DeleteState && File.Exists(Application.persistentDataPath + "/GameData.dat"))
			File.Delete(Application.persistentDataPath + "/GameData.dat");

		gameData = new GameData();
		binaryFormatter = new BinaryFormatter();
		// The binder must be in place before Load, which runs next and deserializes through it.
		binaryFormatter.Binder = new GameDataBinder();
		Load ();
	}

	void OnApplicationPause(bool pause)
	{
		if(m_saveState && pause)
			Save ();

	}

	void OnApplicationQuit()
	{
		if(m_saveState)
			Save ();
	}

	//##########################
	//#####  Save Data   #######
	//##########################
	public void Save()
	{
		// Depends on Start having already created binaryFormatter and gameData.
		if (!SaveFileExists )
			file = File.Create(Application.persistentDataPath + "/GameData.dat");
		else
			file = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);
		binaryFormatter.Serialize(file, gameData);
		file.Close();
	}

	//##########################
	//#####  Load Data   #######
	//##########################
	public void Load()
	{
		if(File.Exists(Application.persistentDataPath + "/GameData.dat"))
		{
			SaveFileExists = true;
			FileStream loadFile = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);
			// The loaded values are copied field by field into the existing gameData object, so it
			// is never replaced.
			GameData tempData = (GameData)binaryFormatter.Deserialize(loadFile);
			gameData.sound_musicFx										 = tempData.sound_musicFx;
			gameData.sound_soundFX                                       = tempData.sound_soundFX;
			gameData.player_highScore					                 = tempData.player_highScore;
			gameData.player_gameSessions                                 = tempData.player_gameSessions;
			gameData.googlePlay_startUpCancel                            = tempData.googlePlay_startUpCancel;
			loadFile.Close();
		}
		else
		{
			// With no save file, every field keeps its default (false or 0) except sound effects,
			// which start on.
			gameData.sound_soundFX = true;
		}
		m_gameLoaded = true;
	}

	//##########################
	//#####  Delete Data ########
	//###########################
	public void DeleteState()
	{
		if(File.Exists(Application.persistentDataPath + "/GameData.dat"))
			File.Delete(Application.persistentDataPath + "/GameData.dat");
		// Clearing m_saveState stops OnApplicationQuit from writing the file back during the quit
		// that follows.
		m_saveState = false;
		Application.Quit();
	}

	//###########################
	//#####  Update Data  #######
	//###########################
	public void UpdateScoreToSave(int score)
	{
		// Overwrites the stored score without comparing, so callers must pass only a new best; the
		// value is also sent to Google Play straight away.
		gameData.player_highScore = score;
		GooglePlayController.Instance.SetHighScore (score);
	}

	public int GetHighScore()
	{
		return gameData.player_highScore;
	}

	public void IncreaseSessionCount()
	{

		// Sessions are counted only once the stored high score is above MoneyMaker's limit. After
		// that, every m_advertAfterDeathCount-th session shows a rewarded video unless no-ads was
		// bought. Example: with a count of 3, the sessions that reach 3, 6 and 9 show an ad.
		if(gameData.player_highScore > MoneyMaker.Instance.m_advertScoreLimit)
		{
			if( (++gameData.player_gameSessions % MoneyMaker.Instance.m_advertAfterDeathCount) == 0
			   && !SoomlaShopController.Instance.IsNoMoreAdsPurchased())
			   MoneyMaker.Instance.ShowAd("rewardedVideoZone");
		}
	}

	public bool GetSoundState()
	{
		return gameData.sound_soundFX;
	}

	public void SetSoundState(bool state)
	{
		gameData.sound_soundFX = state;
	}

	public void SetGooglePlayCancelState(bool state)
	{
		gameData.googlePlay_startUpCancel = state;
	}

	public bool GetGooglePlayCancelState()
	{
		return gameData.googlePlay_startUpCancel;
	}
}
