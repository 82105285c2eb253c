// Stand-in for the parts of a missing prefab that no field of its scripts points at (children found by their
// position, the length of a slot array): a plain text file <path>.prefab under Assets/Resources, read when the
// placeholder for <path> is made. A line each: a child path ("." for the root, "A/B" for a grandchild), a
// script to put there, then field=value pairs; an array field's value is its length (its slots get
// placeholders, each holding the array's script and no more: GetComponent on a slot finds only what the code
// added to it), "@name" is what the field `name` of a script on the root holds, "position=x,y,z" is the child's
// local position. "#" starts a comment line.
using System;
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
			{
				string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				GameObject go = prefab;
				if (parts[0] != ".")
					foreach (string name in parts[0].Split('/'))
						go = go.transform.m_Children.Select(t => t.gameObject).FirstOrDefault(g => g.name == name) ?? EngineLoop.PlaceholderChild(go, name, go.m_PlaceholderDepth);
				Component c = go.GetComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[1])).First(t => t != null));
				foreach (string pair in parts.Skip(2))
				{
					string key = pair.Substring(0, pair.IndexOf('=')), value = pair.Substring(key.Length + 1);
					float[] v = key == "position" ? value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray() : null;
					FieldInfo f = v == null ? c.GetType().GetField(key) : null;
					if (v != null) go.transform.localPosition = new Vector3(v[0], v[1], v[2]);
					else if (value[0] == '@') f.SetValue(c, prefab.m_Components.Select(x => x.GetType().GetField(value.Substring(1))?.GetValue(x)).First(o => o != null));
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), int.Parse(value)));
					else f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
				}
				EngineLoop.FillPlaceholderFields(c, go.m_PlaceholderDepth);
				foreach (FieldInfo f in parts.Skip(2).Select(p => c.GetType().GetField(p.Substring(0, p.IndexOf('=')))).Where(f => f != null && f.FieldType.IsArray))
					foreach (Object slot in (Object[])f.GetValue(c)) (slot as GameObject ?? ((Component)slot).gameObject).m_Placeholder = false;
			}
		}
	}
}
