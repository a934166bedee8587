// Stand-in for the Unity engine (UnityEngine.dll): Resources (JSON files next to the program) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>Load(path) reads Resources/&lt;path&gt;.json beside the program: a JSON object whose "$type" names a
	/// ScriptableObject class, filled field by field. No file (or no "$type") gives null.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		/// <summary>
		/// Unlike Unity, whose Resources.Load reads assets built into the player and can return
		/// textures, prefabs and any other asset type, this stub builds only ScriptableObject
		/// subclasses from JSON text and returns null when "$type" names any other type.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset;
			if (s_loaded.TryGetValue(path, out asset) && asset != null)
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file))
				return null;
			JsonObject json = JsonSerialization.Parse(File.ReadAllText(file)) as JsonObject;
			JsonNode typeName;
			if (json == null || !json.TryGetPropertyValue("$type", out typeName) || typeName == null)
				return null;
			Type type = FindType(typeName.GetValue<string>());
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
				return null;
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			JsonSerialization.Fill(so, json);
			so.m_name = Path.GetFileName(path);
			so.SendCreated();
			s_loaded[path] = so;
			return so;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(s_loaded))
				if (ReferenceEquals(p.Value, assetToUnload))
					s_loaded.Remove(p.Key);
		}

		static Type FindType(string fullName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(fullName);
				if (t != null)
					return t;
			}
			return null;
		}
	}

	/// <summary>Fields as Unity serializes them: public and [SerializeField] ones; Unity object references are left out.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj, bool prettyPrint = false)
		{
			return obj == null ? "" : JsonSerialization.WriteFields(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
		}

		public static T FromJson<T>(string json)
		{
			JsonObject node = string.IsNullOrEmpty(json) ? null : JsonSerialization.Parse(json) as JsonObject;
			return node == null ? default(T) : (T)JsonSerialization.Read(node, typeof(T));
		}
	}

	internal static class JsonSerialization
	{
		internal static JsonNode Parse(string text)
		{
			return JsonNode.Parse(text, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType)
				chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly &&
						!typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		internal static void Fill(object target, JsonObject json)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				JsonNode n;
				if (json.TryGetPropertyValue(f.Name, out n))
					f.SetValue(target, Read(n, f.FieldType));
			}
		}

		internal static object Read(JsonNode n, Type t)
		{
			if (n == null || typeof(Object).IsAssignableFrom(t))
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			JsonValueKind kind = n.GetValueKind();
			if (t == typeof(string))
				return kind == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
			if (t.IsEnum)
				return kind == JsonValueKind.String ? Enum.Parse(t, n.GetValue<string>(), true) : Enum.ToObject(t, long.Parse(n.ToJsonString(), CultureInfo.InvariantCulture));
			if (t == typeof(bool))
				return kind == JsonValueKind.True || (kind == JsonValueKind.String && bool.Parse(n.GetValue<string>()));
			if (t.IsPrimitive || t == typeof(decimal))
			{
				string raw = kind == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
				if (t == typeof(float) || t == typeof(double))
					return Convert.ChangeType(double.Parse(raw, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
				return Convert.ChangeType(decimal.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
			}
			JsonArray array = n as JsonArray;
			if (array != null)
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = t.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < array.Count; i++)
				{
					if (t.IsArray)
						list[i] = Read(array[i], element);
					else
						list.Add(Read(array[i], element));
				}
				return list;
			}
			JsonObject obj = n as JsonObject;
			if (obj == null)
			{
				// A primitive for a class with a one-argument constructor (e.g. Variant<long>): passed to it.
				foreach (ConstructorInfo c in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (c.GetParameters().Length == 1)
						return c.Invoke(new[] { Read(n, c.GetParameters()[0].ParameterType) });
				throw new FormatException("Cannot read " + n.ToJsonString() + " as " + t.FullName);
			}
			object value = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ?
				Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			Fill(value, obj);
			return value;
		}

		internal static JsonNode Write(object v)
		{
			if (v == null || v is Object)
				return null;
			Type t = v.GetType();
			if (v is string)
				return JsonValue.Create((string)v);
			if (v is bool)
				return JsonValue.Create((bool)v);
			if (t.IsEnum)
				return JsonValue.Create(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			if (v is float)
				return JsonValue.Create((float)v);
			if (v is double || v is decimal)
				return JsonValue.Create(Convert.ToDouble(v, CultureInfo.InvariantCulture));
			if (t.IsPrimitive)
				return v is ulong ? JsonValue.Create((ulong)v) : JsonValue.Create(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			IList list = v as IList;
			if (list != null)
			{
				var array = new JsonArray();
				foreach (object e in list)
					array.Add(Write(e));
				return array;
			}
			return WriteFields(v);
		}

		internal static JsonObject WriteFields(object v)
		{
			var obj = new JsonObject();
			foreach (FieldInfo f in Fields(v.GetType()))
				obj[f.Name] = Write(f.GetValue(v));
			return obj;
		}
	}
}
