// The typed commands that stand in for the touch screen. The Player reads them from its
// standard input; the tests call Run the same way. Names: `Class` or `Class[n]` (the n-th, from 0, of the open
// objects carrying Class in show's order), then `.field` (a field of that script, `field[i]` for an array) or
// `.child` (a child object by name), as often as needed: `CoverUI.startLabel`, `PlayerInfo.lblName`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public class Commands
{
	const BindingFlags kMembers = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	const int kFramesPerSecond = 30;
	const int kDragSteps = 10;

	public const string HELP = "commands: show | tap A | call Class.Method [args] | type A text | drag A B | hold A seconds | key Name | wait seconds | quit";

	readonly NetGameEngine iEngine;
	readonly Dictionary<Type, List<Component>> iInstances = new Dictionary<Type, List<Component>>();
	readonly Dictionary<MonoBehaviour, Dictionary<GameObject, string>> iPointers = new Dictionary<MonoBehaviour, Dictionary<GameObject, string>>();
	static readonly Dictionary<Type, List<FieldInfo>> sRefs = new Dictionary<Type, List<FieldInfo>>();

	/// <summary>
	/// One frame: EngineHost.RunFrame as fast as it goes (tests); the Player paces it at 30 a second.
	/// </summary>
	public Action RunFrame = EngineHost.RunFrame;

	public bool Quit;

	public Commands(NetGameEngine engine)
	{
		iEngine = engine;
	}

	/// <summary>
	/// Runs one typed line and returns what it prints: nothing, a result, or one line "error: ...".
	/// </summary>
	public string Run(string line)
	{
		iInstances.Clear();
		iPointers.Clear();
		string rest = line.Trim();
		string verb = Cut(ref rest);
		try
		{
			switch (verb)
			{
				case "":
					return "";
				case "show":
					return Show();
				case "tap":
					Tap(Target(Cut(ref rest)));
					return "";
				case "call":
					return Call(rest);
				case "type":
					Type(Target(Cut(ref rest)), Unquote(rest));
					return "";
				case "drag":
					GameObject from = Target(Cut(ref rest));
					Drag(from, Target(Cut(ref rest)));
					return "";
				case "hold":
					GameObject held = Target(Cut(ref rest));
					Hold(held, Seconds(rest));
					return "";
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest, true, out key)) throw new CommandException("no key " + rest);
					EngineHost.ReleaseKey(key);
					return "";
				case "wait":
					Frames(Seconds(rest));
					return "";
				case "quit":
					Quit = true;
					return "";
			}
			return "error: unknown command " + verb + "; " + HELP;
		}
		catch (CommandException e)
		{
			return "error: " + e.Message;
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogException(e);
			return "error: " + e.GetType().Name + ": " + e.Message;
		}
	}

	// The textual screenshot: each open screen, then its shown labels, inputs, toggles and buttons.
	string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject screen in Screens())
		{
			sb.Append(Name(screen));
			// Teach panels share their classes; the prefab's name says which one shows.
			if (screen.transform.parent == iEngine.teachLayer) sb.Append(" (").Append(screen.name.Replace("(Clone)", "")).Append(')');
			sb.Append('\n');
			ShowWidgets(screen, sb);
		}
		return sb.ToString().TrimEnd('\n');
	}

	void ShowWidgets(GameObject go, StringBuilder sb)
	{
		List<string> parts = new List<string>();
		UIButton button = Get<UIButton>(go);
		if (button != null) parts.Add(button.isEnabled ? "button on" : "button off");
		else if (Get<UIEventListener>(go) != null) parts.Add("button");
		UIToggle toggle = Get<UIToggle>(go);
		if (toggle != null) parts.Add(toggle.value ? "toggle on" : "toggle off");
		UIInput input = Get<UIInput>(go);
		if (input != null) parts.Add("input " + Quote(input.value));
		UILabel label = Get<UILabel>(go);
		if (label != null && label.text.Length > 0) parts.Add(Quote(label.text));
		if (parts.Count > 0) sb.Append("  ").Append(Name(go)).Append(": ").Append(string.Join(" ", parts)).Append('\n');
		string slot = Slot(go);
		if (slot != null) sb.Append("  ").Append(Label(Script(go))).Append(": in ").Append(slot).Append('\n');
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.activeInHierarchy) ShowWidgets(child, sb);
		}
	}

	// The open screens: the engine's UI slots in UI_SET order, then what else is shown on the layers.
	List<GameObject> Screens()
	{
		List<GameObject> ret = new List<GameObject>();
		GameObject[] slots = (GameObject[])typeof(BaseGameEngine).GetField("iGameUIs", kMembers).GetValue(iEngine);
		if (slots != null)
		{
			foreach (GameObject go in slots)
			{
				if (go != null && go.activeInHierarchy) ret.Add(go);
			}
		}
		foreach (Transform layer in new Transform[] { iEngine.uiLayer, iEngine.teachLayer })
		{
			for (int i = 0; i < layer.childCount; i++)
			{
				GameObject go = layer.GetChild(i).gameObject;
				if (go.activeInHierarchy && !ret.Contains(go)) ret.Add(go);
			}
		}
		return ret;
	}

	// A field of a script above it that points at it, else its own script, else its parent's name and its own.
	string Name(GameObject go)
	{
		for (Transform t = go.transform.parent; t != null; t = t.parent)
		{
			foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
			{
				string field = FieldTo(mb, go);
				if (field != null) return Label(mb) + "." + field;
			}
		}
		MonoBehaviour own = Script(go);
		if (own != null) return Label(own);
		Transform parent = go.transform.parent;
		if (parent == null || parent == iEngine.uiLayer || parent == iEngine.teachLayer || parent == iEngine.transform.parent) return go.name;
		return Name(parent.gameObject) + "." + go.name;
	}

	// Where a scripted object sits when its holder is an entry of a script's array and holds no reference to it: a card
	// in a player's hand or on the board (MatchUIMain.handCardTrans[0]), which its place on the screen showed.
	string Slot(GameObject go)
	{
		Transform parent = go.transform.parent;
		if (parent == null || Script(go) == null) return null;
		foreach (MonoBehaviour mb in parent.gameObject.GetComponents<MonoBehaviour>())
		{
			if (FieldTo(mb, go) != null) return null;
		}
		for (Transform t = parent.parent; t != null; t = t.parent)
		{
			foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
			{
				string field = FieldTo(mb, parent.gameObject);
				if (field != null) return field.EndsWith("]") ? Label(mb) + "." + field : null;
			}
		}
		return null;
	}

	// The object's own game script: the first one no other script on it requires.
	static MonoBehaviour Script(GameObject go)
	{
		MonoBehaviour[] all = go.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour mb in all)
		{
			if (mb.GetType().Assembly != typeof(BaseGameEngine).Assembly) continue;
			bool required = false;
			foreach (MonoBehaviour other in all)
			{
				foreach (RequireComponent rc in other.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				{
					required |= rc.m_Type0 == mb.GetType() || rc.m_Type1 == mb.GetType() || rc.m_Type2 == mb.GetType();
				}
			}
			if (!required) return mb;
		}
		return null;
	}

	string Label(Component c)
	{
		List<Component> all = Instances(c.GetType());
		return all.Count > 1 ? c.GetType().Name + "[" + all.IndexOf(c) + "]" : c.GetType().Name;
	}

	// The first field (or list entry) of the script that points at the object; what each script points at is read
	// once a command (a match screen's scripts hold lists of dozens of cards).
	string FieldTo(MonoBehaviour mb, GameObject go)
	{
		Dictionary<GameObject, string> pointed;
		if (!iPointers.TryGetValue(mb, out pointed))
		{
			pointed = new Dictionary<GameObject, string>();
			foreach (FieldInfo f in Refs(mb.GetType()))
			{
				object v = f.GetValue(mb);
				Point(pointed, v, f.Name);
				IList list = v as IList;
				for (int i = 0; list != null && i < list.Count; i++)
				{
					Point(pointed, list[i], f.Name + "[" + i + "]");
				}
			}
			iPointers[mb] = pointed;
		}
		string ret;
		return pointed.TryGetValue(go, out ret) ? ret : null;
	}

	static void Point(Dictionary<GameObject, string> pointed, object v, string name)
	{
		Object o = v as Object;
		if (o == null) return;
		Component c = o as Component;
		GameObject go = c != null ? c.gameObject : o as GameObject;
		if (go != null && !pointed.ContainsKey(go)) pointed[go] = name;
	}

	// The instance fields of a script that can point at objects: of an Object type, or arrays and lists of one.
	static List<FieldInfo> Refs(Type type)
	{
		List<FieldInfo> ret;
		if (sRefs.TryGetValue(type, out ret)) return ret;
		ret = new List<FieldInfo>();
		for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(kMembers))
			{
				Type ft = f.FieldType;
				if (ft.IsArray) ft = ft.GetElementType();
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) ft = ft.GetGenericArguments()[0];
				if (!f.IsStatic && typeof(Object).IsAssignableFrom(ft)) ret.Add(f);
			}
		}
		sRefs[type] = ret;
		return ret;
	}

	// The shown objects carrying type in show's order, then the other live ones (the controller's scripts).
	List<Component> Instances(Type type)
	{
		List<Component> ret;
		if (iInstances.TryGetValue(type, out ret)) return ret;
		ret = new List<Component>();
		foreach (GameObject screen in Screens())
		{
			foreach (Component c in screen.GetComponentsInChildren<Component>())
			{
				if (type.IsInstanceOfType(c)) ret.Add(c);
			}
		}
		foreach (GameObject go in EngineHost.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			foreach (Component c in go.GetComponents(type))
			{
				if (!ret.Contains(c)) ret.Add(c);
			}
		}
		iInstances[type] = ret;
		return ret;
	}

	GameObject Target(string name)
	{
		object o = Find(name);
		GameObject go = o as GameObject ?? ((Component)o).gameObject;
		if (!go.activeInHierarchy) throw new CommandException(name + " is not shown");
		return go;
	}

	// A name resolved to the GameObject or Component it names.
	object Find(string name)
	{
		if (name.Length == 0) throw new CommandException("a name is missing; " + HELP);
		string[] parts = name.Split('.');
		int index;
		string head = Indexed(parts[0], out index);
		Type type = FindType(head);
		object cur = null;
		if (type != null)
		{
			List<Component> all = Instances(type);
			if (index >= all.Count || all.Count == 0) throw new CommandException("no open " + parts[0]);
			cur = all[Math.Max(index, 0)];
		}
		else
		{
			cur = Screens().Find(s => s.name == head);
			if (cur == null) throw new CommandException("unknown name " + parts[0]);
		}
		for (int i = 1; i < parts.Length; i++)
		{
			cur = Step(cur, parts[i], name);
		}
		return cur;
	}

	static object Step(object cur, string part, string name)
	{
		int index;
		string field = Indexed(part, out index);
		GameObject go = cur as GameObject ?? ((Component)cur).gameObject;
		List<Component> owners = new List<Component>(go.GetComponents<MonoBehaviour>());
		if (cur is MonoBehaviour) owners.Insert(0, (Component)cur);
		foreach (Component owner in owners)
		{
			FieldInfo f = FindField(owner.GetType(), field);
			if (f == null) continue;
			object v = f.GetValue(owner);
			IList list = v as IList;
			if (index >= 0 && list != null) v = index < list.Count ? list[index] : null;
			Object o = v as Object;
			if (o == null || !(o is GameObject || o is Component)) throw new CommandException(name + ": " + part + " holds no object");
			return o;
		}
		for (int i = 0; i < go.transform.childCount; i++)
		{
			Transform child = go.transform.GetChild(i);
			if (child.name == field && index-- <= 0) return child.gameObject;
		}
		throw new CommandException(name + ": no field or child " + part);
	}

	static FieldInfo FindField(Type type, string name)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, kMembers);
			if (f != null && !f.IsStatic) return f;
		}
		return null;
	}

	static Type FindType(string name)
	{
		foreach (Assembly a in new Assembly[] { typeof(BaseGameEngine).Assembly, typeof(UIWidget).Assembly, typeof(Component).Assembly })
		{
			Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
			if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
		}
		return null;
	}

	// `lbl[2]` gives lbl and 2; no index gives -1.
	static string Indexed(string part, out int index)
	{
		index = -1;
		int open = part.IndexOf('[');
		if (open < 0 || !part.EndsWith("]")) return part;
		if (!int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) throw new CommandException("bad index in " + part);
		return part.Substring(0, open);
	}

	void Tap(GameObject go)
	{
		UIButton button = Get<UIButton>(go);
		if (button != null && !button.isEnabled) throw new CommandException(Name(go) + " is disabled");
		// NGUI's touches reach an object through its collider: one switched off takes none.
		Collider collider = Get<Collider>(go);
		if (collider != null && !collider.enabled) throw new CommandException(Name(go) + " takes no touch");
		UICamera.MouseOrTouch touch = Press(go);
		RunFrame();
		Send(go, "OnPress", false);
		Send(go, "OnClick", null);
		touch.pressed = null;
		touch.dragged = null;
	}

	// The press, drag and drop messages in the order NGUI's UICamera sends them, the touch moving from a onto b.
	void Drag(GameObject a, GameObject b)
	{
		// A widget's collider covers what it shows: with all of it hidden (a pack slot without its key) there is nothing to take.
		if (a.GetComponentsInChildren<UIWidget>().Length == 0) throw new CommandException(Name(a) + " shows nothing to take");
		UICamera.MouseOrTouch touch = Press(a);
		RunFrame();
		Send(a, "OnDragStart", null);
		Vector2 from = ScreenPoint(a), to = ScreenPoint(b);
		for (int i = 1; i <= kDragSteps; i++)
		{
			Vector2 pos = Vector2.Lerp(from, to, (float)i / kDragSteps);
			touch.delta = pos - touch.pos;
			touch.totalDelta += touch.delta;
			touch.pos = pos;
			UICamera.lastTouchPosition = pos;
			touch.current = i > kDragSteps / 2 ? b : a;
			if (touch.last != touch.current)
			{
				Send(touch.last, "OnDragOut", touch.dragged);
				Send(touch.current, "OnDragOver", touch.dragged);
				touch.last = touch.current;
			}
			Send(touch.dragged, "OnDrag", touch.delta);
			RunFrame();
		}
		Send(touch.last, "OnDragOut", touch.dragged);
		Send(touch.dragged, "OnDragEnd", null);
		Send(touch.pressed, "OnPress", false);
		Send(touch.current, "OnDrop", touch.dragged);
		touch.pressed = null;
		touch.dragged = null;
	}

	void Hold(GameObject go, float seconds)
	{
		UICamera.MouseOrTouch touch = Press(go);
		Frames(seconds);
		Send(go, "OnPress", false);
		touch.pressed = null;
		touch.dragged = null;
	}

	UICamera.MouseOrTouch Press(GameObject go)
	{
		UICamera.MouseOrTouch touch = new UICamera.MouseOrTouch();
		touch.pos = ScreenPoint(go);
		touch.current = touch.pressed = touch.dragged = touch.last = go;
		UICamera.currentTouch = touch;
		UICamera.currentTouchID = 0;
		UICamera.lastTouchPosition = touch.pos;
		Send(go, "OnPress", true);
		return touch;
	}

	Vector2 ScreenPoint(GameObject go)
	{
		Vector3 p = iEngine.mainCam.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	static void Send(GameObject go, string message, object value)
	{
		if (go == null) return;
		if (value == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	// Typing changes the value and runs onChange where the input has one; only the return key submits.
	void Type(GameObject go, string text)
	{
		UIInput input = Get<UIInput>(go);
		if (input == null) throw new CommandException(Name(go) + " is no input");
		input.value = text;
		FieldInfo onChange = typeof(UIInput).GetField("onChange");
		if (onChange != null) EventDelegate.Execute((List<EventDelegate>)onChange.GetValue(input));
	}

	void Frames(float seconds)
	{
		int frames = (int)Math.Round(seconds * kFramesPerSecond);
		for (int i = 0; i < frames; i++)
		{
			RunFrame();
		}
	}

	// `call Class.Method args`: the handler on the named script (or on a script of the named object).
	string Call(string rest)
	{
		List<string> args = Words(rest);
		if (args.Count == 0) throw new CommandException("usage: call Class.Method [args]");
		string name = args[0];
		args.RemoveAt(0);
		int dot = name.LastIndexOf('.');
		if (dot < 0) throw new CommandException("usage: call Class.Method [args]");
		string method = name.Substring(dot + 1);
		object target = Find(name.Substring(0, dot));
		List<Component> owners = new List<Component>();
		if (target is MonoBehaviour) owners.Add((Component)target);
		else owners.AddRange((target as GameObject ?? ((Component)target).gameObject).GetComponents<MonoBehaviour>());
		foreach (Component owner in owners)
		{
			for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(kMembers))
				{
					ParameterInfo[] ps = m.GetParameters();
					bool variadic = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
					int fixedCount = variadic ? ps.Length - 1 : ps.Length;
					if (m.Name != method || m.IsGenericMethod || (args.Count > fixedCount && !variadic) || (args.Count < fixedCount && !ps[args.Count].IsOptional)) continue;
					object[] values = new object[ps.Length];
					for (int i = 0; i < fixedCount; i++)
					{
						values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
					}
					if (variadic)
					{
						Type element = ps[fixedCount].ParameterType.GetElementType();
						Array more = Array.CreateInstance(element, Math.Max(0, args.Count - fixedCount));
						for (int i = 0; i < more.Length; i++)
						{
							more.SetValue(Convert(args[fixedCount + i], element), i);
						}
						values[fixedCount] = more;
					}
					object ret = m.Invoke(m.IsStatic ? null : owner, values);
					IEnumerator routine = ret as IEnumerator;
					if (routine != null) ((MonoBehaviour)owner).StartCoroutine(routine);
					else if (m.ReturnType != typeof(void)) return "= " + (ret == null ? "null" : ret.ToString());
					return "";
				}
			}
		}
		throw new CommandException(name + " with " + args.Count + " argument(s) not found");
	}

	object Convert(string s, Type type)
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		if (type == typeof(string)) return s;
		if (type == typeof(int)) return int.Parse(s, inv);
		if (type == typeof(long)) return long.Parse(s, inv);
		if (type == typeof(float)) return float.Parse(s, inv);
		if (type == typeof(double)) return double.Parse(s, inv);
		if (type == typeof(bool)) return s == "1" || (s != "0" && bool.Parse(s));
		if (type.IsEnum) return Enum.Parse(type, s, true);
		if (type == typeof(GameObject)) return Target(s);
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component[] found = Target(s).GetComponents(type);
			if (found.Length == 0) throw new CommandException(s + " carries no " + type.Name);
			return found[0];
		}
		if (type == typeof(object))
		{
			int i;
			return int.TryParse(s, NumberStyles.Integer, inv, out i) ? (object)i : s;
		}
		throw new CommandException("can't give a " + type.Name + " from the command line");
	}

	// Without adding it: GetComponent would add a missing script to a placeholder object.
	static T Get<T>(GameObject go) where T : Component
	{
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	static float Seconds(string s)
	{
		float v;
		if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw new CommandException("seconds expected, not '" + s + "'");
		return v;
	}

	// The first word of rest, which keeps the remainder.
	static string Cut(ref string rest)
	{
		int space = rest.IndexOf(' ');
		string word = space < 0 ? rest : rest.Substring(0, space);
		rest = space < 0 ? "" : rest.Substring(space + 1).TrimStart();
		return word;
	}

	// Words split on spaces; "double quotes" keep spaces.
	static List<string> Words(string s)
	{
		List<string> ret = new List<string>();
		foreach (Match m in Regex.Matches(s, "\"([^\"]*)\"|(\\S+)"))
		{
			ret.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
		}
		return ret;
	}

	static string Unquote(string s)
	{
		return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
	}

	static string Quote(string s)
	{
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
	}

	class CommandException : Exception
	{
		public CommandException(string message) : base(message) { }
	}
}
