// Stand-in for Prime31's shared runtime pieces: Utils.logObject (logs an object as JSON) and P31Error
// (the error the plug-ins' failure events carry).
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(JsonConvert.SerializeObject(obj, Formatting.Indented));
		}
	}

	public class P31Error
	{
		public string message;
	}
}
