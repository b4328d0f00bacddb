using System;
using Nodes = System.Text.Json.Nodes;

namespace Hive.Json
{
	/// <summary>
	/// A node of a JSON document: an object, an array or a value. Missing keys read as null or as the
	/// given default.
	/// </summary>
	public class JsonNode
	{
		internal readonly Nodes.JsonNode Node;

		internal JsonNode(Nodes.JsonNode node)
		{
			Node = node;
		}

		internal static JsonNode Wrap(Nodes.JsonNode node)
		{
			if (node is Nodes.JsonObject)
				return new JsonObject((Nodes.JsonObject)node);
			if (node is Nodes.JsonArray)
				return new JsonArray((Nodes.JsonArray)node);
			return (node == null) ? null : new JsonNode(node);
		}

		/// <summary>
		/// Parses JSON text; invalid text throws.
		/// </summary>
		public static JsonNode ParseJsonString(string json)
		{
			return Wrap(Nodes.JsonNode.Parse(json));
		}

		public static bool TryParseJsonString(string json, out JsonNode node)
		{
			try
			{
				node = ParseJsonString(json);
			}
			catch (Exception)
			{
				node = null;
			}
			return node != null;
		}

		/// <summary>
		/// The member of an object, or null.
		/// </summary>
		public JsonNode this[string key]
		{
			get
			{
				Nodes.JsonObject obj = Node as Nodes.JsonObject;
				return (obj != null) ? Wrap(obj[key]) : null;
			}
		}

		/// <summary>
		/// The item of an array, or null when this is not an array.
		/// </summary>
		public JsonNode this[int index]
		{
			get
			{
				Nodes.JsonArray array = Node as Nodes.JsonArray;
				return (array != null) ? Wrap(array[index]) : null;
			}
		}

		/// <summary>
		/// Items of an array or members of an object.
		/// </summary>
		public int Count
		{
			get
			{
				if (Node is Nodes.JsonArray)
					return ((Nodes.JsonArray)Node).Count;
				if (Node is Nodes.JsonObject)
					return ((Nodes.JsonObject)Node).Count;
				return 0;
			}
		}

		public int OptInt32(string key, int defaultValue = 0)
		{
			return Opt(key, defaultValue);
		}

		public long OptInt64(string key, long defaultValue = 0)
		{
			return Opt(key, defaultValue);
		}

		public string OptString(string key, string defaultValue = null)
		{
			return Opt(key, defaultValue);
		}

		public string GetString(string key)
		{
			return OptString(key);
		}

		public JsonArray OptArray(string key)
		{
			return this[key] as JsonArray;
		}

		public JsonArray GetArray(string key)
		{
			return OptArray(key);
		}

		private T Opt<T>(string key, T defaultValue)
		{
			JsonNode node = this[key];
			Nodes.JsonValue value = (node != null) ? node.Node as Nodes.JsonValue : null;
			T result;
			return (value != null && value.TryGetValue(out result)) ? result : defaultValue;
		}

		/// <summary>
		/// The node as JSON text.
		/// </summary>
		public override string ToString()
		{
			return Node.ToJsonString();
		}
	}

	public class JsonObject : JsonNode
	{
		public JsonObject()
			: base(new Nodes.JsonObject())
		{
		}

		internal JsonObject(Nodes.JsonObject node)
			: base(node)
		{
		}

		public void Set(string key, long value)
		{
			((Nodes.JsonObject)Node)[key] = value;
		}

		public void Set(string key, JsonNode value)
		{
			((Nodes.JsonObject)Node)[key] = value.Node;
		}
	}

	public class JsonArray : JsonNode
	{
		internal JsonArray(Nodes.JsonArray node)
			: base(node)
		{
		}
	}
}
