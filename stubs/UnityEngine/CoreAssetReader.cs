// Stand-in for the Unity engine (the asset database behind Resources): reads asset files and finds types by name.
//
// ASSET FILE FORMAT. One asset a file under the Resources root, named by its load path plus ".json"
// (paths may contain '/' folders and '@key' parts: Resources.Load("DB/Items/Foo@prefab") reads
// "DB/Items/Foo@prefab.json"). An asset's name is its file name without ".json". Each asset is read once and cached.
//
//   ScriptableObject / other asset:  { "type": "Full.Type.Name", "fields": { "fieldName": value, ... } }
//   Text asset:                       { "type": "TextAsset", "text": "..." }
//       (a ".json" file that is not such an asset object, or a ".txt"/".bytes" file, loads as a TextAsset
//        holding the raw file content)
//   Prefab (GameObject tree):
//       { "type": "GameObject", "name": "...", "active": true, "layer": 0, "tag": "Untagged",
//         "transform": { "localPosition": {"x":0,"y":0,"z":0},
//                        "localRotation": {"x":0,"y":0,"z":0,"w":1}  or  "localEulerAngles": {"x":0,"y":0,"z":0},
//                        "localScale": {"x":1,"y":1,"z":1} },
//         "components": [ { "type": "Vellatix.AppModules", "enabled": true, "fields": { ... } } ],
//         "children": [ { same shape; "type" not needed } ] }
//       The root GameObject is named after the file. Every part is optional.
//
//   Field values: numbers, strings, bools; enums by name or number ("A, B" for flags); arrays and List<T> as
//   JSON arrays; [Serializable] classes and structs (also Vector2/3/4, Quaternion, Color, Rect...) as objects of
//   their fields ({"x":..}, {"r":..}); a type name string for a System.Type field; null for none.
//   References to UnityEngine.Object:
//       {"$ref": "asset/path"}                           the asset at that path (a prefab: its root GameObject, or
//                                                        the component of the field's type on the root)
//       {"$ref": "asset/path", "component": "TypeName"}  that component on the prefab's root
//       {"$node": "Child/Grandchild"}                    inside a prefab: that GameObject ("" = the root), or the
//       {"$node": "...", "component": "TypeName"}        component of the field's type / the named component on it
//   Fields are matched by name: serialized fields (public or [SerializeField]) of the class and its bases, or a
//   settable property.
//   A serialized field left out is, as in Unity, "" (string), empty (array, List<T>) or a new [Serializable] object.
//   Type names: the full name, or the simple name when it is unique among loaded types.
//
// Prefabs stay in limbo like Unity prefab assets: their scripts get no Awake/Start/Update; only copies made by
// Instantiate live. Loaded ScriptableObjects get Awake and OnEnable once their fields are set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetReader
	{
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		static readonly JsonDocumentOptions _jsonOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		// Where a loaded prefab's "$node" references are resolved, filled after its tree is built.
		sealed class Context
		{
			public string path;
			public GameObject root;
		}

		internal static void Clear()
		{
			foreach (Object o in _cache.Values)
				if (o is GameObject go) Lifecycle.DestroyGameObject(go);
			_cache.Clear();
		}

		// The asset at the load path (cached), or null when there is no such file.
		internal static Object Load(string path)
		{
			path = path.Replace('\\', '/').Trim('/');
			if (_cache.TryGetValue(path, out Object cached)) return cached;
			string file = Path.Combine(Resources.rootPath, path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".json"))
			{
				string text = File.ReadAllText(file + ".json");
				JsonDocument doc = null;
				try { doc = JsonDocument.Parse(text, _jsonOptions); }
				catch (JsonException) { }
				if (doc != null && doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("type", out JsonElement type) && type.ValueKind == JsonValueKind.String)
					return ReadAsset(path, name, doc.RootElement, type.GetString());
				return _cache[path] = new TextAsset(text) { name = name };
			}
			foreach (string ext in new[] { ".txt", ".bytes" })
				if (File.Exists(file + ext))
					return _cache[path] = new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
			return null;
		}

		static Object ReadAsset(string path, string name, JsonElement json, string typeName)
		{
			if (typeName == "TextAsset")
				return _cache[path] = new TextAsset(json.TryGetProperty("text", out JsonElement t) ? t.GetString() : "") { name = name };
			var ctx = new Context { path = path };
			if (typeName == "GameObject")
			{
				var fills = new List<(Component, JsonElement)>();
				ctx.root = ReadNode(json, name, fills);
				_cache[path] = ctx.root;
				foreach (var (component, fields) in fills) Fill(component, fields, ctx);
				return ctx.root;
			}
			Type type = TypeFinder.Find(typeName);
			if (type == null || !typeof(Object).IsAssignableFrom(type))
			{
				Debug.LogError("Asset \"" + path + "\": unknown asset type " + typeName);
				return null;
			}
			var asset = (Object)Activator.CreateInstance(type, true);
			FillDefaults(asset, 0);
			asset.name = name;
			_cache[path] = asset;
			if (json.TryGetProperty("fields", out JsonElement f)) Fill(asset, f, ctx);
			if (asset is ScriptableObject so) so.Enable();
			return asset;
		}

		// Builds one GameObject of a prefab and its children; component fields are filled later (fills).
		static GameObject ReadNode(JsonElement json, string name, List<(Component, JsonElement)> fills)
		{
			var go = new GameObject(name ?? Str(json, "name") ?? "GameObject", true);
			if (json.TryGetProperty("active", out JsonElement active)) go._activeSelf = active.GetBoolean();
			if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			go.tag = Str(json, "tag") ?? "Untagged";
			if (json.TryGetProperty("transform", out JsonElement tr))
			{
				Transform t = go.transform;
				if (tr.TryGetProperty("localPosition", out JsonElement p)) t._localPosition = (Vector3)Value(p, typeof(Vector3), null);
				if (tr.TryGetProperty("localRotation", out JsonElement r)) t._localRotation = (Quaternion)Value(r, typeof(Quaternion), null);
				if (tr.TryGetProperty("localEulerAngles", out JsonElement e)) t._localRotation = Quaternion.Euler((Vector3)Value(e, typeof(Vector3), null));
				if (tr.TryGetProperty("localScale", out JsonElement s)) t._localScale = (Vector3)Value(s, typeof(Vector3), null);
			}
			if (json.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement cj in components.EnumerateArray())
				{
					Type type = TypeFinder.Find(Str(cj, "type"));
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("Prefab \"" + name + "\": unknown component type " + Str(cj, "type"));
						continue;
					}
					Component c = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
					if (c != go.transform) { c._gameObject = go; go._components.Add(c); FillDefaults(c, 0); }
					if (c is Behaviour b && cj.TryGetProperty("enabled", out JsonElement en)) b._enabled = en.GetBoolean();
					if (cj.TryGetProperty("fields", out JsonElement f)) fills.Add((c, f));
				}
			if (json.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray())
				{
					Transform ct = ReadNode(child, null, fills).transform;
					ct._parent = go.transform;
					go.transform._children.Add(ct);
				}
			return go;
		}

		static string Str(JsonElement json, string property) =>
			json.ValueKind == JsonValueKind.Object && json.TryGetProperty(property, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

		// As Unity's serializer (also for AddComponent and CreateInstance), a serialized field the file leaves out is not null: "" for a string, empty for an
		// array or List<T>, a new object (filled so, to a depth of 7) for a [Serializable] class.
		internal static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
				if (!Cloner.IsStandIn(f.DeclaringType) && f.GetValue(target) == null && Default(f.FieldType, depth) is object value)
					f.SetValue(target, value);
		}

		static object Default(Type type, int depth)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (typeof(Object).IsAssignableFrom(type) || type == typeof(Type) || type.IsValueType || depth >= 7 || type.GetConstructor(Type.EmptyTypes) == null) return null;
			object obj = Activator.CreateInstance(type);
			FillDefaults(obj, depth + 1);
			return obj;
		}

		// Sets the named fields (or settable properties) of target from a JSON object.
		static void Fill(object target, JsonElement fields, Context ctx)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = Cloner.SerializedFields(type).FirstOrDefault(x => x.Name == p.Name);
				PropertyInfo prop = f == null ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (f == null && (prop == null || !prop.CanWrite))
				{
					Debug.LogWarning("Asset \"" + ctx.path + "\": " + type.Name + " has no field " + p.Name);
					continue;
				}
				try
				{
					if (f != null) f.SetValue(target, Value(p.Value, f.FieldType, ctx));
					else prop.SetValue(target, Value(p.Value, prop.PropertyType, ctx));
				}
				catch (Exception e) when (!(e is OutOfMemoryException))
				{
					Debug.LogError("Asset \"" + ctx.path + "\": field " + type.Name + "." + p.Name + ": " + e.Message);
				}
			}
		}

		// Converts a JSON value to the given field type.
		static object Value(JsonElement json, Type type, Context ctx)
		{
			if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			Type nullable = Nullable.GetUnderlyingType(type);
			if (nullable != null) type = nullable;
			if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			if (type == typeof(bool)) return json.ValueKind == JsonValueKind.String ? bool.Parse(json.GetString()) : json.GetBoolean();
			if (type.IsEnum)
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (type == typeof(char)) return json.GetString()[0];
				object number = json.ValueKind == JsonValueKind.String ? (object)json.GetString() : json.GetDouble();
				return Convert.ChangeType(number, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (type == typeof(Type)) return TypeFinder.Find(json.GetString());
			if (typeof(Object).IsAssignableFrom(type)) return Reference(json, type, ctx);
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				var items = json.EnumerateArray().Select(e => Value(e, element, ctx)).ToArray();
				Array array = Array.CreateInstance(element, items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement e in json.EnumerateArray()) list.Add(Value(e, type.GetGenericArguments()[0], ctx));
				return list;
			}
			object obj = Activator.CreateInstance(type, true);
			FillDefaults(obj, 0);
			Fill(obj, json, ctx);
			return obj;
		}

		static Object Reference(JsonElement json, Type type, Context ctx)
		{
			Object found;
			string component = Str(json, "component");
			if (Str(json, "$node") is string node)
			{
				if (ctx?.root == null) { Debug.LogError("Asset \"" + ctx?.path + "\": $node outside a prefab"); return null; }
				Transform t = node.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(node);
				found = t?.gameObject;
			}
			else if (Str(json, "$ref") is string path) found = Load(path);
			else throw new FormatException("expected {\"$ref\": ...} or {\"$node\": ...} for " + type.Name);
			if (found is GameObject go)
			{
				if (component != null) found = go.GetComponent(TypeFinder.Find(component));
				else if (typeof(Component).IsAssignableFrom(type)) found = go.GetComponent(type);
			}
			if (found == null || !type.IsInstanceOfType(found))
			{
				Debug.LogError("Asset \"" + ctx?.path + "\": no " + type.Name + " at " + json.GetRawText());
				return null;
			}
			return found;
		}
	}

	// Finds a type by full name, or by simple name when unique, in the loaded assemblies (and those the
	// entry assembly references, and the game assembly "Vellatix.Dirt").
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> _cache = new Dictionary<string, Type>();
		static bool _loaded;

		internal static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (_cache.TryGetValue(name, out Type found)) return found;
			LoadAssemblies();
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			found = assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
			if (found == null)
			{
				Type[] matches = assemblies.SelectMany(Types).Where(t => t.Name == name).ToArray();
				if (matches.Length == 1) found = matches[0];
				else if (matches.Length > 1) Debug.LogError("Type name " + name + " is ambiguous: " + string.Join(", ", matches.Select(t => t.FullName)));
			}
			if (found != null) _cache[name] = found;
			return found;
		}

		static IEnumerable<Type> Types(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		static void LoadAssemblies()
		{
			if (_loaded) return;
			_loaded = true;
			Assembly entry = Assembly.GetEntryAssembly();
			var names = entry?.GetReferencedAssemblies().ToList() ?? new List<AssemblyName>();
			names.Add(new AssemblyName("Vellatix.Dirt"));
			foreach (AssemblyName n in names)
				try { Assembly.Load(n); }
				catch (Exception) { }
		}
	}

	// Stand-in for the Unity engine (UnityEngine.TextAsset): text or bytes loaded from an asset file.
	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text => Encoding.UTF8.GetString(_bytes);
		public byte[] bytes => _bytes;
		public override string ToString() => text;
	}
}
