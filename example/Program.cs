/*
 * Sets the invariant culture so typed numbers parse with a dot, builds the scene, plays one frame
 * to start the active scripts, then reads lines until input ends or Application.Quit is called.
 * Each line is split into words and handed to Run, which waits, shows the scene, or follows a
 * dotted path from a type name through fields and properties to a value or a method, by
 * reflection. A failing line only prints its error, and after each line a new or changed message
 * box text is printed.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the scene, plays the first frame, then carries
/// out typed lines until the input ends or the game quits (see README.md).
/// </summary>
public static class Program {

	const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static void Main() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GliderScene scene = new GliderScene();
		Engine.Play(Engine.Step);
		string printedMessage = null;
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			try {
				// Words are quoted runs or runs of non-spaces, with the quotes stripped: X.y "a b"
				// 3 gives the three words X.y, a b and 3.
				Run(Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray());
			} catch (Exception e) {
				// GetBaseException gives the innermost exception, so an error thrown inside a
				// called method shows its own message rather than the reflection wrapper's.
				Console.WriteLine("cannot carry out \"" + line.Trim() + "\": " + e.GetBaseException().Message);
			}
			string text = scene.message.gameObject.activeSelf ? scene.message.messageField.text : null;
			if (text != null && text != printedMessage)
				Console.WriteLine(text);
			// Reset to null while the box is hidden, so the same text shown again is printed
			// again.
			printedMessage = text;
		}
	}

	static void Run(string[] words) {
		if (words.Length == 0) return;
		if (words[0] == "wait") {
			Engine.Play(float.Parse(words[1]));
			return;
		}
		if (words[0] == "show") {
			Show();
			return;
		}

		string[] path = words[0].Split('.');
		string[] values = words.Skip(1).ToArray();
		// Searches the stub engine's assembly and the game's by short type name; the first match
		// wins.
		Type type = new[] { typeof(GameObject), typeof(MenuPanelController) }.SelectMany(a => a.Assembly.GetTypes())
			.FirstOrDefault(t => t.Name == path[0]) ?? throw new ArgumentException("unknown type " + path[0]);
		// The first component of that type in creation order, inactive objects included; null when
		// none exists.
		object target = Engine.objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);

		for (int i = 1; i < path.Length; i++) {
			MemberInfo[] members = type.GetMember(path[i], Members);
			if (members.Length == 0) throw new ArgumentException("unknown member " + path[i] + " of " + type.Name);
			bool last = i == path.Length - 1;
			// With no scene component, an instance member is read from a fresh instance made by
			// the type's parameterless constructor.
			if (target == null && !IsStatic(members[0])) target = Activator.CreateInstance(type);
			object value;
			if (members[0] is MethodInfo) {
				if (!last) throw new ArgumentException(path[i] + " is a method");
				Call(target, members.OfType<MethodInfo>(), values);
				return;
			} else if (members[0] is FieldInfo field) {
				if (last && values.Length > 0) {
					field.SetValue(target, Value(values, field.FieldType));
					return;
				}
				value = field.GetValue(target);
			} else if (members[0] is PropertyInfo property) {
				if (last && values.Length > 0) {
					property.SetValue(target, Value(values, property.PropertyType));
					return;
				}
				value = property.GetValue(target);
			} else throw new ArgumentException(path[i] + " is not a field, property or method");
			target = value;
			type = value?.GetType() ?? typeof(object);
		}
		if (values.Length > 0) throw new ArgumentException("no member to set");
		Console.WriteLine(Print(target));
	}

	static bool IsStatic(MemberInfo member) =>
		member is MethodInfo m ? m.IsStatic : member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetMethod.IsStatic;

	/// <summary>Calls the first overload that takes the values, then prints its result and ref arguments.</summary>
	static void Call(object target, System.Collections.Generic.IEnumerable<MethodInfo> methods, string[] values) {
		// Overloads are tried in the order GetMember gave; the first whose widths add up to the
		// value count is called.
		foreach (MethodInfo method in methods) {
			ParameterInfo[] parameters = method.GetParameters();
			Type[] types = parameters.Select(p => p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).ToArray();
			if (types.Sum(Width) != values.Length) continue;
			object[] args = new object[types.Length];
			// k indexes the values: for (Vector3, int) and the values 1 2 3 4, the Vector3 takes 1
			// 2 3, k becomes 3 and the int takes 4.
			for (int i = 0, k = 0; i < types.Length; k += Width(types[i]), i++)
				args[i] = Value(values.Skip(k).Take(Width(types[i])).ToArray(), types[i]);
			// Invoke writes ref and out results back into args, which the loop below prints.
			object result = method.Invoke(target, args);
			if (method.ReturnType != typeof(void))
				Console.WriteLine(Print(result));
			for (int i = 0; i < parameters.Length; i++)
				if (parameters[i].ParameterType.IsByRef)
					Console.WriteLine(parameters[i].Name + " = " + Print(args[i]));
			return;
		}
		throw new ArgumentException("wrong number of values");
	}

	/// <summary>How many typed values a parameter of this type takes.</summary>
	static int Width(Type type) => type == typeof(Vector3) ? 3 : 1;

	static object Value(string[] values, Type type) {
		if (values.Length != Width(type)) throw new ArgumentException("wrong number of values");
		if (type == typeof(Vector3))
			return new Vector3(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]));
		return Convert.ChangeType(values[0], type);
	}

	static string Print(object value) {
		if (value is char c && c == 0) return "(char)0";
		// Any collection except a string prints as its items, each printed the same way, joined
		// with commas.
		if (value is IEnumerable items && !(value is string)) return string.Join(", ", items.Cast<object>().Select(Print));
		return value?.ToString() ?? "null";
	}

	/// <summary>Each active object with its position and the text of its label.</summary>
	static void Show() {
		foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy)) {
			string label = obj.GetComponent<Text>()?.text ?? obj.GetComponent<InputField>()?.text
				?? obj.GetComponent<TextMeshPro>()?.text ?? obj.GetComponent<TextMesh>()?.text;
			Console.WriteLine(obj.name + " " + obj.transform.position + (label == null ? "" : " \"" + label.Replace("\n", " | ") + "\""));
		}
	}
}
