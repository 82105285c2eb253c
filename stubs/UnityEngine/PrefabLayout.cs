// Stand-in for the parts of a missing prefab that no field of its scripts points at (children found by their
// position, the length of a slot array): a plain text file <path>.prefab under Assets/Resources, read when the
// placeholder for <path> is made. A line each: a child path ("." for the root, "A/B" for a grandchild, "@name"
// for what the field `name` of a script on the root holds: each slot of an array, "@name[2]" its third), a script
// to put there, then field=value pairs; an array or list field's value is its length (its slots get placeholders,
// each holding the array's script, the scripts named after the length ("8,UnityEngine.BoxCollider") and no more:
// GetComponent on a slot finds only what the code added to it), "@name" is what the field `name` of a script on
// the root holds, "./A/B" is the script of the field's type on that child (for a GameObject field the child
// itself, "." the root), "null" leaves the field empty, "x,y,z,w" is a vector (a property such as a panel's
// clipRange takes its value the same way), "position=x,y,z" is the child's local position, "active=0" hides the
// child; a value may hold spaces (a word without "=" goes on with the value before it: "text=Read this first").
// The script's other fields get placeholders after the line's values. "#" starts a comment line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class PrefabLayout
	{
		internal static void Apply(GameObject prefab, string file)
		{
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#'))
			foreach (GameObject go in Objects(prefab, line.Split(' ')[0]))
			{
				string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Type type = Script(parts[1]);
				bool placeholder = go.m_Placeholder;
				go.m_Placeholder = false; // the line's values first, the placeholders after them
				Component c = go.GetComponent(type) ?? go.AddComponent(type);
				go.m_Placeholder = placeholder;
				List<string> empty = new List<string>();
				List<KeyValuePair<IList, Type[]>> slots = new List<KeyValuePair<IList, Type[]>>();
				List<string> pairs = new List<string>();
				foreach (string word in parts.Skip(2))
					if (word.Contains('=')) pairs.Add(word); else pairs[pairs.Count - 1] += " " + word;
				foreach (string pair in pairs)
				{
					string key = pair.Substring(0, pair.IndexOf('=')), value = pair.Substring(key.Length + 1);
					FieldInfo f = c.GetType().GetField(key);
					PropertyInfo p = f == null ? c.GetType().GetProperty(key) : null;
					Type t = f?.FieldType ?? p?.PropertyType;
					object v;
					if (key == "position") { go.transform.localPosition = (Vector3)Vector(typeof(Vector3), value); continue; }
					if (key == "active") { go.SetActive(value != "0"); continue; }
					if (value == "null") { empty.Add(key); continue; }
					if (value[0] == '@') v = Field(prefab, value.Substring(1));
					else if (value == "." || value.StartsWith("./"))
					{
						GameObject child = Child(prefab, value == "." ? value : value.Substring(2));
						v = t == typeof(GameObject) ? child : (object)child.GetComponent(t);
					}
					else if (typeof(IList).IsAssignableFrom(t))
					{
						string[] length = value.Split(',');
						Array array = Array.CreateInstance(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], int.Parse(length[0]));
						v = t.IsArray ? array : Activator.CreateInstance(t, array);
						slots.Add(new KeyValuePair<IList, Type[]>((IList)v, length.Skip(1).Select(Script).ToArray()));
					}
					else if (value.Contains(',')) v = Vector(t, value);
					else v = Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
					if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
				}
				EngineLoop.FillPlaceholderFields(c, go.m_PlaceholderDepth, empty);
				foreach (KeyValuePair<IList, Type[]> field in slots)
					foreach (GameObject slot in field.Key.Cast<Object>().Select(o => o as GameObject ?? ((Component)o).gameObject))
					{
						foreach (Type script in field.Value) slot.AddComponent(script);
						slot.m_Placeholder = false;
					}
			}
		}

		/// <summary>The object at a child path, or what a field of a script on the root holds ("@name": each slot of an array, "@name[2]" its third).</summary>
		static IEnumerable<GameObject> Objects(GameObject prefab, string path)
		{
			if (path[0] != '@') return new[] { Child(prefab, path) };
			string[] field = path.Substring(1).TrimEnd(']').Split('[');
			object held = Field(prefab, field[0]);
			IEnumerable<Object> all = held is IList slots ? slots.Cast<Object>() : new[] { (Object)held };
			if (field.Length > 1) all = all.Skip(int.Parse(field[1])).Take(1);
			return all.Select(o => o as GameObject ?? ((Component)o).gameObject);
		}

		static object Field(GameObject prefab, string name)
		{
			return prefab.m_Components.Select(x => x.GetType().GetField(name)?.GetValue(x)).First(o => o != null);
		}

		static GameObject Child(GameObject prefab, string path)
		{
			GameObject go = prefab;
			if (path != ".")
				foreach (string name in path.Split('/'))
					go = go.transform.m_Children.Select(t => t.gameObject).FirstOrDefault(g => g.name == name) ?? EngineLoop.PlaceholderChild(go, name, go.m_PlaceholderDepth);
			return go;
		}

		static Type Script(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
		}

		static object Vector(Type type, string value)
		{
			return Activator.CreateInstance(type, value.Split(',').Select(x => (object)float.Parse(x, CultureInfo.InvariantCulture)).ToArray());
		}
	}
}
