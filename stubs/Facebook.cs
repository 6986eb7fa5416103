// Stand-in for the Facebook SDK for Unity, which can't be had here: a plain sign-in stand-in that
// signs in and answers each call with success (or with the error a test sets), keeping the last
// call for a test to read; MiniJSON is handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as long.</summary>
		public static object Deserialize(string json)
		{
			try { return Value(JsonDocument.Parse(json).RootElement); }
			catch (JsonException) { return null; }
		}

		private static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

public class FBResult
{
	public string Error { get; internal set; }
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	/// <summary>Stand-in only: the last API call, and the error that the next calls answer with (null: success).</summary>
	public static string lastQuery;
	public static WWWForm lastForm;
	public static string apiError;

	public static void Init(Action onInitComplete) { onInitComplete(); }

	public static void Login(string scope, Action<FBResult> callback)
	{
		IsLoggedIn = true;
		callback(new FBResult());
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, WWWForm formData = null)
	{
		lastQuery = query;
		lastForm = formData;
		callback(new FBResult { Error = apiError });
	}
}
