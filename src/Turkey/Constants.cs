/*
 * Game-wide settings kept as static fields: board size, the five brick colours and their index
 * order, shadow and outline tints per level, save and data file names, timers and thresholds, and
 * a rank lookup table. Most fields are writable statics, so a change made at run time is seen by
 * all code that reads them afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Turkey
{
		public static class Constants
		{
				/// <summary>
				/// Public static and not readonly, so any code can change the board size at run
				/// time.
				/// </summary>
				public static int boardWidth = 8;
				public static int boardHeight = 10;
			
				//Color Used Throughout The Game
				private static Color colorB = new Color (91.0f / 255.0f, 164.0f / 255.0f, 239.0f / 255.0f);
				/// <summary>
				/// Each channel is written as 0 to 255 divided by 255 to fit Unity's 0 to 1 range.
				/// For example, 232/255 is about 0.91.
				/// </summary>
				private static Color colorY = new Color (232.0f / 255.0f, 143.0f / 255.0f, 205.0f / 255.0f);
				private static Color colorP = new Color (255.0f / 255.0f, 96.0f / 255.0f, 96.0f / 255.0f);
				private static Color colorL = new Color (255.0f / 255.0f, 206.0f / 255.0f, 0.0f / 255.0f);
				private static Color colorG = new Color (88.0f / 255.0f, 201.0f / 255.0f, 178.0f / 255.0f);

				/// <summary>
				/// Color is a struct, so this list holds copies of the private colours taken when
				/// the type is initialised. Index order b, y, p, l, g matches ClassicSkin's colour
				/// ids, so id 2 is colorP.
				/// </summary>
				public static List<Color> colorList = new List<Color> () { colorB, colorY, colorP, colorL, colorG };
				/// <summary>
				/// Shadows use alpha 0.372 and outlines use alpha 0.654 or 0.725, so both are drawn
				/// semi-transparent.
				/// </summary>
				public static Color colorShadowLevel1 = new Color (1.00f, 0.41f, 0.345f, 0.372f);  
				public static Color colorOutlineLevel1 = new Color (0.67f, 0.294f, 0.25f, 0.654f);
				public static Color colorShadowLevel3 = new Color (0.27f, 0.858f, 1.0f, 0.372f);
				public static Color colorOutlineLevel3 = new Color (0.067f, 0.2313f, 0.443f, 0.654f);
				public static Color colorShadowLevel4 = new Color (0.329f, 0.3686f, 0.8745f, 0.372f);
				public static Color colorOutlineLevel4 = new Color (0.1137f, 0.1294f, 0.4f, 0.654f);
				public static Color colorShadowLevel5 = new Color (0.905f, 0.372f, 0.807f, 0.372f);
				public static Color colorOutlineLevel5 = new Color (0.415f, 0.086f, 0.682f, 0.725f);
				
				public static Color OkColorVisible = new Color (0.47058824f, 0.47058824f, 0.47058824f, 1f);
				public static Color ColorBlack = new Color (0.00000000f, 0.00000000f, 0.00000000f, 1f);

				/// <summary>
				/// Entries starting with a slash are shaped to be appended to a folder path. The
				/// Turkey/ entries are relative paths with no extension.
				/// </summary>
				public struct FileNames
				{
						public static string UserPrefFile = "/userPref.gd";
						public static string UserPrefBackupFile = "/userPref.bk";
						public static string BoosterFile = "/boosterStatus.gd";
						public static string GameInProgressFile = "/savedGameData.gd";
						public static string ChLevelDataFile = "Turkey/ChallengeLevelData";
						public static string LevelDataFile = "Turkey/LevelData";
						public static string BoosterStaticFile = "Turkey/BoosterStaticData";
				};
				public static int GamePlayTimeForTimeMode = 180;
				/// <summary>
				/// Uses the same 0 to 255 scaling, with alpha 255/255 = 1 for full opacity.
				/// </summary>
				public static Color ShamanOnGameArmsColor = new Color (156.0f / 255.0f, 77.0f / 255.0f, 77.0f / 255.0f, 255.0f / 255.0f);
				public static int PiggyBankThresholdMin = 450;
				public static int PiggyBankThresholdMax = 600;
				public static int PiggyBankOfferActiveHours = 120;

				/// <summary>
				/// Covers ranks 1 to 99. Values rise from 4 at rank 1 to 30 for ranks 11 to 45 and
				/// 40 for ranks 46 to 99. The indexer throws KeyNotFoundException for any other
				/// rank. readonly stops the field from being reassigned, but the entries can still
				/// be changed.
				/// </summary>
				public static readonly Dictionary<int, int> XpRankMapping = new Dictionary<int, int>(){
						{ 1, 4},
						{ 2, 6},
						{ 3, 6},
						{ 4, 8},
						{ 5, 10},
						{ 6, 12},
						{ 7, 12},
						{ 8, 12},
						{ 9, 18},
						{ 10, 20},
						{ 11, 30},
						{ 12, 30},
						{ 13, 30},
						{ 14, 30},
						{ 15, 30},
						{ 16, 30},
						{ 17, 30},
						{ 18, 30},
						{ 19, 30},
						{ 20, 30},
						{ 21, 30},
						{ 22, 30},
						{ 23, 30},
						{ 24, 30},
						{ 25, 30},
						{ 26, 30},
						{ 27, 30},
						{ 28, 30},
						{ 29, 30},
						{ 30, 30},
						{ 31, 30},
						{ 32, 30},
						{ 33, 30},
						{ 34, 30},
						{ 35, 30},
						{ 36, 30},
						{ 37, 30},
						{ 38, 30},
						{ 39, 30},
						{ 40, 30},
						{ 41, 30},
						{ 42, 30},
						{ 43, 30},
						{ 44, 30},
						{ 45, 30},
						{ 46, 40},
						{ 47, 40},
						{ 48, 40},
						{ 49, 40},
						{ 50, 40},
						{ 51, 40},
						{ 52, 40},
						{ 53, 40},
						{ 54, 40},
						{ 55, 40},
						{ 56, 40},
						{ 57, 40},
						{ 58, 40},
						{ 59, 40},
						{ 60, 40},
						{ 61, 40},
						{ 62, 40},
						{ 63, 40},
						{ 64, 40},
						{ 65, 40},
						{ 66, 40},
						{ 67, 40},
						{ 68, 40},
						{ 69, 40},
						{ 70, 40},
						{ 71, 40},
						{ 72, 40},
						{ 73, 40},
						{ 74, 40},
						{ 75, 40},
						{ 76, 40},
						{ 77, 40},
						{ 78, 40},
						{ 79, 40},
						{ 80, 40},
						{ 81, 40},
						{ 82, 40},
						{ 83, 40},
						{ 84, 40},
						{ 85, 40},
						{ 86, 40},
						{ 87, 40},
						{ 88, 40},
						{ 89, 40},
						{ 90, 40},
						{ 91, 40},
						{ 92, 40},
						{ 93, 40},
						{ 94, 40},
						{ 95, 40},
						{ 96, 40},
						{ 97, 40},
						{ 98, 40},
						{ 99, 40},
				};
		}
}
