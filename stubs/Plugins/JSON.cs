// Stand-in for the JSON class (Hashtable/ArrayList/string/double/bool/null), handing on to Newtonsoft.Json.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSON
{
	/// <summary>
	/// Objects become Hashtables, arrays ArrayLists, numbers doubles; invalid text gives null.
	/// </summary>
	public static object JsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			JToken token = JToken.ReadFrom(reader);
			return reader.Read() ? null : Convert(token);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string JsonEncode(object json)
	{
		// Non-ASCII characters as \uXXXX escapes, so the text survives HelloEncryption's ASCII.
		return JsonConvert.SerializeObject(json, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
	}

	static object Convert(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty property in ((JObject)token).Properties())
				{
					table[property.Name] = Convert(property.Value);
				}
				return table;
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken item in (JArray)token)
				{
					list.Add(Convert(item));
				}
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return token.ToObject<double>();
			case JTokenType.Boolean:
				return (bool)token;
			case JTokenType.Null:
				return null;
			default:
				return (string)token;
		}
	}
}
