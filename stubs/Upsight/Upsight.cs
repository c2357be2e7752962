// Stand-in for the Upsight analytics and remote-config SDK: user attributes kept in memory, managed values read from Upsight/managed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class Upsight {
	static Dictionary<string, object> attributes = new Dictionary<string, object>();
	static Dictionary<string, JsonElement> managed;
	static Upsight() { Engine.Resetting += () => attributes.Clear(); }

	public static void init() { }
	public static void setOptOutStatus(bool optOut) { }

	// Objects in managed.json are handed out as their JSON text (surface points, ad units).
	static JsonElement Managed(string key) {
		if (managed == null) {
			string path = Path.Combine(AppContext.BaseDirectory, "Upsight", "managed.json");
			managed = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
		}
		JsonElement e;
		return managed.TryGetValue(key, out e) ? e : default(JsonElement);
	}

	public static string getManagedString(string key) {
		JsonElement e = Managed(key);
		if (e.ValueKind == JsonValueKind.String) return e.GetString();
		return e.ValueKind == JsonValueKind.Object || e.ValueKind == JsonValueKind.Array ? e.GetRawText() : "";
	}
	public static bool getManagedBool(string key) { JsonElement e = Managed(key); return e.ValueKind == JsonValueKind.True; }
	public static int getManagedInt(string key) { JsonElement e = Managed(key); return e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : 0; }
	public static float getManagedFloat(string key) { JsonElement e = Managed(key); return e.ValueKind == JsonValueKind.Number ? e.GetSingle() : 0f; }

	public static int getUserAttributeInt(string key) { object v; return attributes.TryGetValue(key, out v) && v is int ? (int)v : 0; }
	public static void setUserAttributeInt(string key, int value) { attributes[key] = value; }
	public static void setUserAttributeBool(string key, bool value) { attributes[key] = value; }
	public static void setUserAttributeString(string key, string value) { attributes[key] = value; }

	/// <summary>
	/// Only prints the event name: the properties are dropped and nothing is sent, where the
	/// Upsight SDK records the event for its analytics.
	/// </summary>
	public static void recordMilestoneEvent(string name, Dictionary<string, object> properties) { Console.WriteLine("milestone: " + name); }

	public static void recordGooglePlayPurchase(int quantity, string currencyCode, double price, double totalPrice, string productId, int responseCode, string purchaseData, string signature, Dictionary<string, object> properties) {
		Console.WriteLine("purchase recorded: " + productId + " " + totalPrice + " " + currencyCode);
	}
}
