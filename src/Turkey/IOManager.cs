/*
 * Reads and writes persistent game data under Application.persistentDataPath with BinaryFormatter
 * (user preferences, boosters and the game in progress), and parses level and booster static data
 * from XML text assets in Resources. It is a lazily created singleton guarded by a lock. User
 * preferences keep a backup: each save first copies the current file to the backup path, and a
 * failed load restores from that backup, falling back to saved defaults if that also fails. Loaded
 * boosters get their refresh cost and seconds overwritten from the static XML whenever it can be
 * read.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Turkey
{
	/// <summary>
	/// Sealed with a private constructor, so SingleInstance is the only way to obtain an instance.
	/// </summary>
	public sealed class IOManager
	{
		#region Attributes

		private static readonly object padlock = new object();

		private static IOManager _singleInstance;
		public static IOManager SingleInstance
		{
			get
			{
				// The lock ensures that concurrent first reads create a single instance.
				lock (padlock)
				{
					if (_singleInstance == null)
					{
						_singleInstance = new IOManager();
					}
					return _singleInstance;
				}
			}
		}
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="IOManager"/> class.
		/// </summary>
		IOManager()
		{
		}

		#region Class Methods
		#region Load and Save User Preferences

		/// <summary>
		/// Returns the stored preferences; null when no file exists or when the main file fails
		/// with no backup present; the backup's contents when it loads; or new defaults (level 1,
		/// high score 0), saved to disk, when the backup also fails.
		/// </summary>
		public UserPref GetUserPref()
		{
			if (File.Exists(Application.persistentDataPath + Constants.FileNames.UserPrefFile))
			{
				#region If file exist in local save storage

				BinaryFormatter bf = new BinaryFormatter();
				FileStream file = null;
				UserPref userPref = null;
				DateTime.Now.Ticks.ToString();
				try {
					file = File.Open (Application.persistentDataPath + Constants.FileNames.UserPrefFile, FileMode.Open);
					Debug.Log("path:"+ Application.persistentDataPath + Constants.FileNames.UserPrefFile);
					userPref = (UserPref) bf.Deserialize (file); 
					file.Close();
					return userPref;
				} catch (Exception e) {
					// Closing releases the handle before File.Copy overwrites this same path.
					Debug.Log("Error occured on userPref Deserialize. Fallback to backup file... \n"+ e.ToString());
					if (file != null)
						file.Close();

					try {
						if (File.Exists (Application.persistentDataPath + Constants.FileNames.UserPrefBackupFile) == false)
							return userPref;
						else {
							Debug.Log("Backup file found. Trying to restore from backup");
							// The backup is copied over the main file, so a successful restore
							// also repairs the main file for later loads.
							File.Copy(Application.persistentDataPath + Constants.FileNames.UserPrefBackupFile, Application.persistentDataPath + Constants.FileNames.UserPrefFile, true);
							file = File.Open (Application.persistentDataPath + Constants.FileNames.UserPrefFile, FileMode.Open);

							Debug.Log("Trying to deserialize from backup file");
							userPref = (UserPref) bf.Deserialize (file); 
							file.Close();
							Debug.Log("Deserialize from backup file succesfull");
							return userPref;
						}
					} catch (Exception e2) {
						Debug.Log("Userpref Backup faied. Backup deserialize failed if found. ex:" + e2.ToString());
						// With the main file deleted, SaveUserPref finds nothing to back up, so
						// the existing backup file is left as it was.
						File.Delete (Application.persistentDataPath + Constants.FileNames.UserPrefFile);
						// Create freshest setting
						GameData.SingleInstance.CurrentUserPref = new UserPref ();
						GameData.SingleInstance.CurrentUserPref.LevelToLoad = 1;
						GameData.SingleInstance.CurrentUserPref.UserHighScore = 0;
						IOManager.SingleInstance.SaveUserPref (GameData.SingleInstance.CurrentUserPref);
						return GameData.SingleInstance.CurrentUserPref;
					}
				}

				#endregion
			}
			else
			{
				#region If file not exist in local

				Debug.Log("UserPref File not found..");
				return null;

				#endregion
			}
		}

		/// <summary>
		/// Bumps GameData.saveCount, then copies the current file to the backup path before
		/// overwriting it, so the backup holds the previous save. Exceptions are logged and not
		/// rethrown, so callers get no failure signal.
		/// </summary>
		public void SaveUserPref(UserPref userPref)
		{
			GameData.SingleInstance.saveCount ++;
			//Backup
			FileStream file = null;
			try {
				//if file exist, backup it
				if (File.Exists (Application.persistentDataPath + Constants.FileNames.UserPrefFile) == true) {
					File.Copy (Application.persistentDataPath + Constants.FileNames.UserPrefFile, Application.persistentDataPath + Constants.FileNames.UserPrefBackupFile, true);
				}

				BinaryFormatter bf = new BinaryFormatter ();
				file = File.Create (Application.persistentDataPath + Constants.FileNames.UserPrefFile);
				bf.Serialize (file, userPref);
				file.Close ();
			} catch (Exception e) {
				if (file != null)
					file.Close ();
				Debug.Log ("Error in SaveUserPref ex: " + e.ToString());
			}
		}

		/// <summary>
		/// Keeps no backup and catches nothing, so an IO or serialization error reaches the caller.
		/// </summary>
		public void SaveGameBooster(GameBoosters gameBooster)
		{
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Create (Application.persistentDataPath + Constants.FileNames.BoosterFile);
			bf.Serialize (file, gameBooster);
			file.Close ();
		}

		/// <summary>
		/// Returns null when the file is missing. If reading throws, the file is deleted so the
		/// next call finds no file and returns null.
		/// </summary>
		public GameBoosters GetGameBooster()
		{
			GameBoosters gameBooster = null;
			if (File.Exists (Application.persistentDataPath + Constants.FileNames.BoosterFile)) {
				FileStream file = null;
				try {
					BinaryFormatter bf = new BinaryFormatter ();
					file = File.Open (Application.persistentDataPath + Constants.FileNames.BoosterFile, FileMode.Open);
					gameBooster = (GameBoosters)bf.Deserialize (file); 

					// Apply changes even when loaded from disk
					gameBooster = this.RefreshGameBoosterStaticData(gameBooster);


					file.Close ();
					return gameBooster;
				} catch (Exception) {
					if (file != null)
						file.Close ();
					File.Delete (Application.persistentDataPath + Constants.FileNames.BoosterFile);
					return gameBooster;
				}
			} else {
				return null;
			}
		}

		#endregion

		#region Load Static XML Data
		/// <summary>
		/// The TextAsset is loaded and parsed on every call; nothing is cached here.
		/// </summary>
		public Levels GetLevels()
		{
			var serializer = new XmlSerializer(typeof(Levels));
			using (var reader = new StringReader(((TextAsset)Resources.Load(Constants.FileNames.LevelDataFile)).text))
			{
				return serializer.Deserialize(reader) as Levels;
			}
		}

		public ChLevels GetChLevels() {
			var serializer = new XmlSerializer(typeof(ChLevels));
			using (var reader = new StringReader(((TextAsset)Resources.Load(Constants.FileNames.ChLevelDataFile)).text))
			{
				return serializer.Deserialize(reader) as ChLevels;
			}
		}

		#endregion

		#region Special Methods

		/// <summary>
		/// Copies RefreshCost and RefreshSeconds from the static XML onto the BlowingBrick,
		/// CleanColor and CleanBoard boosters, matching static items by name string and boosters by
		/// BoosterName. The passed object is modified in place and returned; if the XML cannot be
		/// read, the error is logged and the object comes back unchanged.
		/// </summary>
		public GameBoosters RefreshGameBoosterStaticData(GameBoosters gameBoosters) {
			BoosterStatic staticBoosterSetting = null;
			try
			{
				var serializer = new XmlSerializer(typeof(BoosterStatic));
				using (var reader = new StringReader(((TextAsset)Resources.Load(Constants.FileNames.BoosterStaticFile)).text))
				{
					staticBoosterSetting = serializer.Deserialize(reader) as BoosterStatic;
				}
			}
			catch (Exception e)
			{
				Debug.Log("RefreshGameBoosterStaticData read error ex: \n" + e.ToString());
			}

			if (staticBoosterSetting != null) {
				// Update Booster static data from resources
				BoosterStaticItem staticOfB1 = staticBoosterSetting.BoosterStaticItem.Find(
					delegate (BoosterStaticItem item)
					{
						return item.Name == "BlowingBrick";
					}
				);
				BoosterStaticItem staticOfB2 = staticBoosterSetting.BoosterStaticItem.Find(
					delegate (BoosterStaticItem item)
					{
						return item.Name == "CleanColor";
					}
				);
				BoosterStaticItem staticOfB3 = staticBoosterSetting.BoosterStaticItem.Find(
					delegate (BoosterStaticItem item)
					{
						return item.Name == "CleanBoard";
					}
				);

				// Each field assignment runs its own Find, so each booster is looked up twice.
				gameBoosters.BoosterList.Find(
					delegate (Booster item)
					{
						return item.BoosterName == BoosterName.BlowingBrick;
					}
				).RefreshCost = staticOfB1.RefreshCost;
				gameBoosters.BoosterList.Find(
					delegate (Booster item)
					{
						return item.BoosterName == BoosterName.BlowingBrick;
					}
				).RefreshSeconds = staticOfB1.RefreshSeconds;

				gameBoosters.BoosterList.Find(
					delegate (Booster item)
					{
						return item.BoosterName == BoosterName.CleanColor;
					}
				).RefreshCost = staticOfB2.RefreshCost;
				gameBoosters.BoosterList.Find(
					delegate (Booster item)
					{
						return item.BoosterName == BoosterName.CleanColor;
					}
				).RefreshSeconds = staticOfB2.RefreshSeconds;

				gameBoosters.BoosterList.Find(
					delegate (Booster item)
					{
						return item.BoosterName == BoosterName.CleanBoard;
					}
				).RefreshCost = staticOfB3.RefreshCost;
				gameBoosters.BoosterList.Find(
					delegate (Booster item)
					{
						return item.BoosterName == BoosterName.CleanBoard;
					}
				).RefreshSeconds = staticOfB3.RefreshSeconds;
			}

			return gameBoosters;
		}

		/// <summary>
		/// Returns true only after the file is written; returns false when GameLogic.levelOver is
		/// set or when writing throws.
		/// </summary>
		public bool SaveGameProgress ()
		{
			if (GameLogic.SingleInstance.levelOver != null)
				return false;

			GameInProgress gameInProgress = new GameInProgress ();
			gameInProgress.boardMatrix = GameData.SingleInstance.boardMatrix;
			gameInProgress.BrickIdCounter = GameData.SingleInstance.brickIdCounter;
			gameInProgress.CurrentLevelBrickFeatureList = UtilitySlidey.SerializeBrickFeature(GameData.SingleInstance.CurrentLevelBrickFeatureList);
			gameInProgress.CurrentLevelNo = GameData.SingleInstance.CurrentLevel;
			gameInProgress.CurrentScore = GameData.SingleInstance.CurrentScore;
			gameInProgress.RevivalsUsedInThisGame = GameData.SingleInstance.RevivalsUsedInThisGame;
			gameInProgress.presentObject = GameData.SingleInstance.currentPresentObject;
			try {
				BinaryFormatter bf = new BinaryFormatter ();
				FileStream file = File.Create (Application.persistentDataPath + Constants.FileNames.GameInProgressFile);
				bf.Serialize (file, gameInProgress);
				file.Close ();

				bool result = true;
				// Updated only after a full write, so it records the counter from the last
				// successful save.
				GameData.SingleInstance.brickIdCounter_LastSave = gameInProgress.BrickIdCounter;
				return result;
			} catch (Exception e){
				Debug.Log (e.ToString());
				return false;
			}
		}
			
		/// <summary>
		/// Returns null both when no file exists and when it cannot be read; unlike GetGameBooster,
		/// an unreadable file is kept.
		/// </summary>
		public GameInProgress LoadGameInProgress ()
		{
			if (File.Exists (Application.persistentDataPath + Constants.FileNames.GameInProgressFile)) {
				FileStream file = null;
				try {
					BinaryFormatter bf = new BinaryFormatter ();
					file = File.Open (Application.persistentDataPath + Constants.FileNames.GameInProgressFile, FileMode.Open);
					GameInProgress gameInProgress = (GameInProgress)bf.Deserialize (file); 

					file.Close ();
					return gameInProgress;
				} catch (Exception) {
					if (file != null)
						file.Close ();
					return null;
				}
			} else {
				return null;
			}
		}

		/// <summary>
		/// File.Delete does not throw for a missing file, so with no saved game this does nothing.
		/// </summary>
		public void ResetGameInProgress()
		{
			File.Delete (Application.persistentDataPath + Constants.FileNames.GameInProgressFile);
		}

		#endregion

		#endregion

	}

}
