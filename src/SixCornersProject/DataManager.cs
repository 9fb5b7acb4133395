/*
 * Loads text resources once into static lists: random player names, a blocklist of substrings for
 * name checks, and two 500-row tables of computer players, one with scores and one with PK scores.
 * Init must run before GetRandomName or CheckName, which only read those lists. GetShareUrl builds
 * a share link with its query encoded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject
{
	public class DataManager : MonoBehaviour
	{
		public static void Init()
		{
			string[] text = Resources.Load<TextAsset>(BelviniaSixCornersHelp.ResourcesName + "PlayerName").text.Split(new char[]
			{
				'\n'
			});
			foreach (string text2 in text)
			{
				// Keeps only lines of 1 to 7 characters.
				if (text2.Length > 0 && text2.Length < 8)
				{
					DataManager.Names.Add(text2);
				}
			}
			string[] array = (Resources.Load(BelviniaSixCornersHelp.ResourcesName + "Sensitive") as TextAsset).text.Split(new char[]
			{
				','
			});
			foreach (string text3 in array)
			{
				// Empty entries are dropped because every name contains the empty string, which
				// would make CheckName reject every name.
				if (text3.Length > 0)
				{
					DataManager.Sensitive.Add(text3);
				}
			}
			string[] array2 = (Resources.Load(BelviniaSixCornersHelp.ResourcesName + "CPData") as TextAsset).text.Split(new char[]
			{
				'\n'
			});
			// Row 0 is skipped and rows 1 to 500 are read, so the table needs at least 501 lines.
			// Columns are tab-separated: nickname in 1, gender in 2 (first 50 rows only), score in
			// 3. Literal "\n" sequences become newlines.
			for (int j = 1; j <= 500; j++)
			{
				Player player = new Player();
				string[] array3 = array2[j].Replace("\\n", "\n").Split(new char[]
				{
					'\t'
				});
				player.nickname = array3[1];
				if (j <= 50)
				{
					player.gender = (Player.GenderType)int.Parse(array3[2].ToString());
				}
				player.score = int.Parse(array3[3]);
				DataManager.CPList.Add(player);
			}
			string[] array4 = (Resources.Load(BelviniaSixCornersHelp.ResourcesName + "BPData") as TextAsset).text.Split(new char[]
			{
				'\n'
			});
			// Same layout as CPData, with column 3 stored as PKscore.
			for (int l = 1; l <= 500; l++)
			{
				Player player2 = new Player();
				string[] array5 = array4[l].Replace("\\n", "\n").Split(new char[]
				{
					'\t'
				});
				player2.nickname = array5[1];
				if (l <= 50)
				{
					player2.gender = (Player.GenderType)int.Parse(array5[2].ToString());
				}
				player2.PKscore = int.Parse(array5[3]);
				DataManager.BPList.Add(player2);
			}
		}
		public static string GetRandomName()
		{
			return DataManager.Names[UnityEngine.Random.Range(0, DataManager.Names.Count)];
		}
		public static bool CheckName(string name)
		{
			foreach (string text in DataManager.Sensitive)
			{
				if (name.Contains(text))
				{
					Debug.Log(text + " " + name);
					return false;
				}
			}
			return true;
		}
		public static string GetShareUrl()
		{
			string[] array = (HTTPServer.GetUrl(HTTPServer.UrlType.Share) + "&accountid=" + GameManager.LocalAccountID).Split(new char[]
			{
				'?'
			});
			// Splits at '?' and replaces the query with x= plus its UTF-8 Base64 form, so
			// base?a=1&accountid=7 becomes base?x= plus Base64 of "a=1&accountid=7". The URL must
			// contain '?'.
			return array[0] + "?x=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(array[1]));
		}
		public static List<string> Names = new List<string>();
		public static List<string> Sensitive = new List<string>();
		public static List<Player> CPList = new List<Player>();
		public static List<Player> BPList = new List<Player>();
	}
}
