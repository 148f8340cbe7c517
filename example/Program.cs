// The start: plays the host's part (Unity's frames, touches and saved prefs, the scene's objects, and
// the game's calls into the bridge), reading one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Getting Instance sets the game up before any command is read, so the first command finds it
// ready.
Evledex4Unity game = Evledex4Unity.Instance;
// Pay answers arrive only when a frame runs, so a "wait" command is needed after a pay call to see
// this line.
AdPayCallback.Instance.SetCallback(paid => Console.WriteLine("pay result: " + paid));
string line;
while ((line = Console.ReadLine()) != null) {
	Console.WriteLine("> " + line);
	// Empty entries are dropped, so runs of spaces between words never become empty arguments.
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try {
		if (words.Length > 0) {
			Run(words[0], words.Skip(1).ToArray());
		}
	} catch (Exception e) {
		// Invoke wraps what the called method throws in another exception, so the inner one's
		// message is printed; a bad command prints an error and the loop goes on.
		Console.WriteLine("error: " + (e.InnerException ?? e).Message);
	}
}

void Run(string name, string[] args) {
	switch (name) {
	case "touch":
		Engine.Touch(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture));
		return;
	case "wait":
		Engine.Run(float.Parse(args[0], CultureInfo.InvariantCulture));
		return;
	case "pref":
		if (args.Length > 1) {
			// With a value the pref is set and then echoed; with only a key it is just read,
			// giving 0 when unset.
			PlayerPrefs.SetInt(args[0], int.Parse(args[1]));
		}
		Console.WriteLine(args[0] + " = " + PlayerPrefs.GetInt(args[0], 0));
		return;
	case "object":
		GameObject go = new GameObject { name = args[0] };
		// The name must be a type of the game's assembly; passing true makes an unknown name throw
		// here rather than return null.
		Type component = typeof(Evledex4Unity).Assembly.GetType(args[1], true);
		typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(component).Invoke(go, null);
		return;
	}
	// Targets are searched in this order, and the first public method matching both the name and
	// the argument count wins, so a name shared with a later target is never reached.
	object[] targets = { game, AdVedioCallBack.Instance, AdPayCallback.Instance };
	foreach (object target in targets) {
		MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
		if (method != null) {
			object result = method.Invoke(target, method.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray());
			if (method.ReturnType != typeof(void)) {
				Console.WriteLine(result);
			}
			return;
		}
	}
	// Fields are tried only when no method matched, and only with exactly one argument, e.g.
	// "isDebugMode true".
	foreach (object target in targets) {
		FieldInfo field = target.GetType().GetField(name);
		if (field != null && args.Length == 1) {
			field.SetValue(target, Argument(args[0], field.FieldType));
			return;
		}
	}
	Console.WriteLine("unknown command: " + name);
}

// A GameObject argument names an object in the scene.
object Argument(string arg, Type type) {
	if (type == typeof(GameObject)) {
		return GameObject.Find(arg);
	}
	// A parameter typed object gets the raw word; any other goes through ChangeType, so "7"
	// becomes 7 for an int.
	return type == typeof(object) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
}
