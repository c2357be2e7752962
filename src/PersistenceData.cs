/*
 * Singleton that keeps one SaveData in memory and stores it as XML in the persistent data folder
 * through DataContractSerializer. The data loads lazily on the first SaveData access or in Awake,
 * whichever comes first. An unreadable file is logged and replaced by defaults in memory, and only
 * Save ever overwrites the file.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

public class PersistenceData : MonoBehaviourSingleton<PersistenceData>
{
	private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(SaveData));

	// The id an Android device reports when ad tracking is limited.
	public string AdvertisingId = "00000000-0000-0000-0000-000000000000";

	private SaveData saveData;

	public SaveData SaveData
	{
		get
		{
			if (saveData == null)
			{
				Load();
			}
			return saveData;
		}
	}

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.xml"); }
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (saveData == null)
		{
			Load();
		}
	}

	private void Load()
	{
		saveData = null;
		if (File.Exists(FilePath))
		{
			try
			{
				using (FileStream fs = File.OpenRead(FilePath))
				{
					saveData = (SaveData)Serializer.ReadObject(fs);
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PersistenceData: unreadable save, starting fresh (" + e.Message + ")");
			}
		}
		if (saveData == null)
		{
			saveData = new SaveData();
		}
	}

	public void Save()
	{
		// Creates the folder first so File.Create does not fail on a first run.
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream fs = File.Create(FilePath))
		{
			Serializer.WriteObject(fs, SaveData);
		}
	}
}
