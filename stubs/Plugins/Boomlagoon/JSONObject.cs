// Stand-in for the Boomlagoon JSON library (JSONObject, JSONValue), read with Newtonsoft.Json.
// As in the library: Parse gives null for text that is not a JSON object; a missing key logs an
// error and reads as string.Empty (GetString) or NaN (GetNumber); a string value's ToString is
// the string in quotes.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		readonly JObject _values;

		JSONObject(JObject values)
		{
			_values = values;
		}

		public static JSONObject Parse(string jsonString)
		{
			if (string.IsNullOrEmpty(jsonString))
				return null;
			try
			{
				return new JSONObject(JObject.Load(new JsonTextReader(new StringReader(jsonString)) { DateParseHandling = DateParseHandling.None }));
			}
			catch (JsonException e)
			{
				Debug.LogError("JSONObject.Parse: " + e.Message);
				return null;
			}
		}

		public JSONValue GetValue(string key)
		{
			JToken token;
			return _values.TryGetValue(key, out token) ? new JSONValue(token) : null;
		}

		public string GetString(string key)
		{
			JToken token;
			if (!_values.TryGetValue(key, out token))
			{
				Debug.LogError(key + "(string) == null");
				return string.Empty;
			}
			return token.Type == JTokenType.String ? (string)token : null;
		}

		public double GetNumber(string key)
		{
			JToken token;
			if (!_values.TryGetValue(key, out token))
			{
				Debug.LogError(key + " == null");
				return double.NaN;
			}
			return token.Type == JTokenType.Integer || token.Type == JTokenType.Float ? (double)token : 0;
		}
	}

	public class JSONValue
	{
		readonly JToken _token;

		internal JSONValue(JToken token)
		{
			_token = token;
		}

		public override string ToString()
		{
			return _token.Type == JTokenType.String ? "\"" + (string)_token + "\"" : _token.ToString(Formatting.None);
		}
	}
}
