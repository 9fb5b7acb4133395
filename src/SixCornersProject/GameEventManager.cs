/*
 * Static hub that lets gameplay code raise events without knowing the listeners: eight
 * parameterless events and two Action fields that carry an int. Each has a Trigger method that
 * calls it only when it has subscribers. Because the hub is static, it keeps subscribers
 * referenced until they unsubscribe, as GameEggs does in OnDisable.
 */
using System;

namespace SixCornersProject
{
	public static class GameEventManager
	{
		public static event GameEventManager.GameEvent GameOver;
		public static event GameEventManager.GameEvent ClearAll;
		public static event GameEventManager.GameEvent GameRestart;
		public static event GameEventManager.GameEvent Resurrection;
		public static event GameEventManager.GameEvent CheckTeach;
		public static event GameEventManager.GameEvent ClearCombo;
		public static event GameEventManager.GameEvent NewPlayer;
		public static event GameEventManager.GameEvent CheckSkinSign;
		public static void TriggerGameOver()
		{
			if (GameEventManager.GameOver != null)
			{
				GameEventManager.GameOver();
			}
		}
		public static void TriggerGameRestart()
		{
			if (GameEventManager.GameRestart != null)
			{
				GameEventManager.GameRestart();
			}
		}
		public static void TriggerClearAll()
		{
			if (GameEventManager.ClearAll != null)
			{
				GameEventManager.ClearAll();
			}
		}
		public static void TriggerResurrection()
		{
			if (GameEventManager.Resurrection != null)
			{
				GameEventManager.Resurrection();
			}
		}
		public static void TriggerCheckTeach()
		{
			if (GameEventManager.CheckTeach != null)
			{
				GameEventManager.CheckTeach();
			}
		}
		public static void TriggerClearCombo()
		{
			if (GameEventManager.ClearCombo != null)
			{
				GameEventManager.ClearCombo();
			}
		}
		public static void TriggerNewPlayer()
		{
			if (GameEventManager.NewPlayer != null)
			{
				GameEventManager.NewPlayer();
			}
		}
		public static void TriggerCheckSkinSign()
		{
			if (GameEventManager.CheckSkinSign != null)
			{
				GameEventManager.CheckSkinSign();
			}
		}
		public static void TriggerCheckData(int DataID)
		{
			if (GameEventManager.CheckData != null)
			{
				GameEventManager.CheckData(DataID);
			}
		}
		/// <summary>
		/// Passes the egg ID to every subscriber; GameEggs acts only on its own ID.
		/// </summary>
		public static void TriggerEggs(int EggID)
		{
			if (GameEventManager.Eggs != null)
			{
				GameEventManager.Eggs(EggID);
			}
		}
		/// <summary>
		/// Plain public fields rather than events, so code outside this class can also assign or
		/// invoke them directly, not just add and remove handlers.
		/// </summary>
		public static Action<int> CheckData;
		public static Action<int> Eggs;
		public delegate void GameEvent();
	}
}
