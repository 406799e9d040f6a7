// Replacement for the MiniJSON_Old JSON reader that ConnectionCode calls: objects come back as
// Dictionary<string, object>, arrays as List<object>, numbers as long or double; the parsing
// itself is System.Text.Json's. Text that is not JSON gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON_Old {

	public static class Json {
		public static object Deserialize(string json){
			try {
				using(JsonDocument document = JsonDocument.Parse(json)){
					return Convert(document.RootElement);
				}
			} catch(JsonException){
				return null;
			}
		}

		static object Convert(JsonElement element){
			switch(element.ValueKind){
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach(JsonProperty property in element.EnumerateObject()) dict[property.Name] = Convert(property.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach(JsonElement item in element.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					if(element.TryGetInt64(out number)) return number;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
			}
			return null;
		}
	}
}
