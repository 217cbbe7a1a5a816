// Stand-in for the SimpleJSON parser: a thin layer over System.Text.Json with only the members that
// the game's CampaignManager reads.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
	}

	/// <summary>A JSON value; a missing key or index reads as an empty node.</summary>
	public class JSONNode
	{
		internal readonly JsonElement element;

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? new JSONNode(value) : new JSONNode(default);

		public JSONNode this[int index] => element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONNode(element[index]) : new JSONNode(default);

		public JSONArray AsArray => new JSONArray(element);

		public int AsInt => element.ValueKind == JsonValueKind.Number ? element.GetInt32() : int.TryParse((string)this, out int value) ? value : 0;

		public int Count => element.ValueKind switch
		{
			JsonValueKind.Array => element.GetArrayLength(),
			JsonValueKind.Object => element.EnumerateObject().Count(),
			_ => 0
		};

		public static implicit operator string(JSONNode node) => node.element.ValueKind switch
		{
			JsonValueKind.String => node.element.GetString(),
			JsonValueKind.Undefined => null,
			_ => node.element.GetRawText()
		};
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement element) : base(element)
		{
		}
	}
}
