// Stand-in for Unibill's MiniJSON helper (Unibill.Impl.MiniJSON), as TownHallUI and
// BillingController use it: jsonDecode parses real JSON by handing on to System.Text.Json.
// Objects become Dictionary<string, object>, arrays List<object>, whole numbers long and other
// numbers double, then strings, bools and null; text that is not JSON gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace Unibill.Impl
{
	public class MiniJSON
	{
		public static object jsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					dict[p.Name] = ToObject(p.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l))
				{
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
