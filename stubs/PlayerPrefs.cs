// Stand-in for PreviewLabs.PlayerPrefs (outside code): values kept in memory, read from their file on
// first use and written on Flush, in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			return Values.TryGetValue(key, out string v) ? bool.Parse(v) : defaultValue;
		}

		public static void SetBool(string key, bool value)
		{
			Values[key] = value.ToString();
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static void Flush()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
