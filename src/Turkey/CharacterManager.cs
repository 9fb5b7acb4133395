/*
 * Lazily created single instance, guarded by a lock, that works on a character unlock flag and
 * rank kept in the current user preferences held by GameData. UnlockCharacter sets the flag and
 * then saves the preferences through IOManager, so the unlock persists. The other methods only
 * read that state.
 */
using UnityEngine;

namespace Turkey
{
		public class CharacterManager
		{
				private static CharacterManager _singleInstance = null;
				//Create an object used for our mutex lock
				private static readonly object padlock = new object ();           
    
				public static CharacterManager SingleInstance {
						get {
								//Lock this block of code for only one thread
								lock (padlock) {
										if (_singleInstance == null)
												_singleInstance = new CharacterManager ();    
										return _singleInstance;                                

								}
						}
				}
				private CharacterManager ()
				{
				}

				public void LoadCharacterInGame ()
				{
						bool flag = GameData.SingleInstance.CurrentUserPref.ShamanUnlockedInGame;
						
				}

				public void UnlockCharacter ()
				{
						GameData.SingleInstance.CurrentUserPref.ShamanUnlockedInGame = true;
						IOManager.SingleInstance.SaveUserPref (GameData.SingleInstance.CurrentUserPref);
				}


				public void CheckForMagicallyDestroyBlock ()
				{
						if (GameData.SingleInstance.CurrentUserPref.ShamanUnlockedInGame) {
								// The bound shrinks by 2 per rank and never drops below 40. For
								// example, rank 10 gives 100 - 20 = 80, and rank 31 gives 38,
								// which is raised to 40.
								int randomVal = 100 - GameData.SingleInstance.CurrentUserPref.ShamanRank * 2;
								if (randomVal <= 40) {
										randomVal = 40;
								}

								Random.Range (0, randomVal);
						}
				}
		}
}
