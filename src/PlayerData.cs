using System.IO;
using Hive;
using Hive.Json;

/// <summary>
/// The player's data, kept as JSON in a file of the foundation's internal storage.
/// </summary>
public class PlayerData : IPlayerData
{
	private const string FILE_NAME = "PlayerData.json";

	private static PlayerData _instance;

	private readonly Tree _data;

	/// <summary>
	/// Reads the stored data when first used.
	/// </summary>
	public static PlayerData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PlayerData();
			}

			return _instance;
		}
	}

	private PlayerData()
	{
		JsonNode json = null;
		string path = FilePath;
		if (File.Exists(path))
		{
			JsonNode.TryParseJsonString(File.ReadAllText(path), out json);
		}
		_data = new Tree((json as JsonObject) ?? new JsonObject());
	}

	public IPlayerDataTree Data
	{
		get { return _data; }
	}

	/// <summary>
	/// Writes the data to its file.
	/// </summary>
	public void SetDirty()
	{
		File.WriteAllText(FilePath, _data.Root.ToString());
	}

	private static string FilePath
	{
		get { return Path.Combine(HiveFoundation.Instance.InternalStoragePath, FILE_NAME); }
	}

	/// <summary>
	/// Values found by a '/'-separated path of object keys, such as "scores/best".
	/// </summary>
	private class Tree : IPlayerDataTree
	{
		public readonly JsonObject Root;

		public Tree(JsonObject root)
		{
			Root = root;
		}

		public int OptInt32FromPath(string path, int defaultValue)
		{
			return (int)OptInt64FromPath(path, defaultValue);
		}

		public long OptInt64FromPath(string path, long defaultValue)
		{
			string key;
			JsonObject parent = FindParent(path, false, out key);
			return (parent != null) ? parent.OptInt64(key, defaultValue) : defaultValue;
		}

		public void SetInt32ToPath(string path, int value)
		{
			SetInt64ToPath(path, value);
		}

		public void SetInt64ToPath(string path, long value)
		{
			string key;
			FindParent(path, true, out key).Set(key, value);
		}

		private JsonObject FindParent(string path, bool create, out string key)
		{
			string[] keys = path.Split('/');
			JsonObject node = Root;
			for (int i = 0; i < keys.Length - 1 && node != null; i++)
			{
				JsonObject child = node[keys[i]] as JsonObject;
				if (child == null && create)
				{
					child = new JsonObject();
					node.Set(keys[i], child);
				}
				node = child;
			}
			key = keys[keys.Length - 1];
			return node;
		}
	}
}
