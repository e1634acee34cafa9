// Stand-in for the Unity engine: PlayerPrefs in a text file under EngineHost.PersistentDataPath (written on every
// change, so a crash keeps them), and Social signing in one local identity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;
		static string sFile;

		static Dictionary<string, object> Values
		{
			get
			{
				string file = Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt");
				if (sValues == null || file != sFile)
				{
					sFile = file;
					sValues = new Dictionary<string, object>();
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
						{
							string[] p = line.Split('\t');
							if (p.Length != 3) continue;
							string key = Unescape(p[1]), v = Unescape(p[2]);
							if (p[0] == "i") sValues[key] = int.Parse(v);
							else if (p[0] == "f") sValues[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
							else sValues[key] = v;
						}
					}
				}
				return sValues;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : (c == 'n' ? '\n' : (c == 'r' ? '\r' : c)));
			}
			return b.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		/// <summary>
		/// Each change is written to disk at once in this stub; Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : (kv.Value is float ? "f" : "s");
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				b.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(sFile));
			File.WriteAllText(sFile, b.ToString(), new UTF8Encoding(false));
		}

		internal static void Forget() { sValues = null; }
	}

	public static class Social
	{
		static LocalUser sUser;

		public static ILocalUser localUser { get { return sUser ?? (sUser = new LocalUser()); } }

		internal static void Forget() { sUser = null; }

		class LocalUser : ILocalUser
		{
			string iId = "";

			public bool authenticated { get; private set; }
			public string id { get { return iId; } }
			public string userName { get { return authenticated ? "Player" + iId.Substring(1, 4) : ""; } }

			/// <summary>
			/// Always succeeds here; Unity asks the platform's game service, which can report
			/// failure.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				// One local identity: a stable hash of the device id.
				uint h = 2166136261;
				foreach (char c in EngineHost.DeviceId) h = (h ^ c) * 16777619;
				iId = "G" + h.ToString("D10");
				authenticated = true;
				if (callback != null) callback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(System.Action<bool> callback);
		bool authenticated { get; }
	}
}
