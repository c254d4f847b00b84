/*
 * Turns one typed line into what a player's touch, key or look at the screen would do in the
 * running scene, resolving names by reflection against the game's own types and the scene's
 * objects. Run splits the line with Split, dispatches on the first word, and catches any
 * exception, so a bad line prints one error line instead of escaping to the caller. Tap, Set and
 * Show try FindType first and fall back to FindObject only when no type has that name; a found
 * type becomes its active instance through Target. Parse turns argument text into each member's or
 * parameter's type, and Describe formats values for output with the invariant culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The player's side: each command is what a touch, a key or a look at the screen would do.
    //   tap Type.Method [args]     a UI button: that public method on the active component of that type (or a static
    //                              one); on an object's name, that GameObject's method (SetActive) or its
    //                              components' (a Button's Press)
    //   set Type.field[.field] v   a value a touch would set (a joystick axis, a slider), or a static field;
    //                              set "Input.Mouse X" v sets an input axis
    //   key KeyCode down|up        a key;   move Object x,y,z   the player's own movement
    //   wait seconds               runs frames;   show [Type|Object]   the screen, a component's public fields and
    //                              properties, or an object's place and its components' fields and properties
    //   prefs, load Scene, quit
    // Names with spaces go in double quotes.
    public static class Commands
    {
        /// <summary>
        /// Every number is parsed and printed with the invariant culture, so "0.5" means one half
        /// and prints back as "0.5" whatever the machine's regional settings are.
        /// </summary>
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Blank lines and lines whose first word starts with '#' do nothing, so a command script
        /// can hold comment lines. A command given too few words fails with an index error inside
        /// the try and is reported like any other error.
        /// </summary>
        public static void Run(string line)
        {
            List<string> words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#"))
                return;
            try
            {
                switch (words[0])
                {
                    case "tap": Tap(words); break;
                    case "set": Set(words); break;
                    case "key": Key(words); break;
                    case "move": Move(words); break;
                    // "wait 1.5" hands the duration to the engine; the number must use a dot as
                    // its decimal separator.
                    case "wait": Engine.Wait(float.Parse(words[1], inv)); break;
                    // Without a second word, show prints the whole screen instead of one type or
                    // object.
                    case "show": Show(words.Count > 1 ? words[1] : null); break;
                    case "prefs": Prefs(); break;
                    case "load": Engine.LoadScene(words[1]); break;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                // Methods that Tap calls through MethodInfo.Invoke come back wrapped in
                // TargetInvocationException; printing the inner exception shows the game's own
                // error type and message.
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Splits on whitespace outside double quotes. A quote toggles quoting without ending the
        /// word, so a"b c"d becomes the single word ab cd, and set "Input.Mouse X" 0.5 gives the
        /// three words set, Input.Mouse X and 0.5. An unclosed quote keeps the rest of the line in
        /// one word.
        /// </summary>
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder current = null;
            bool quoted = false;
            foreach (char c in line.Trim())
            {
                // Opening a builder on a quote is what lets an empty pair of quotes produce an
                // empty word instead of nothing.
                if (c == '"')
                {
                    quoted = !quoted;
                    current = current ?? new StringBuilder();
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (current != null)
                        words.Add(current.ToString());
                    current = null;
                }
                else
                    (current = current ?? new StringBuilder()).Append(c);
            }
            if (current != null)
                words.Add(current.ToString());
            return words;
        }

        static Type FindType(string name)
        {
            // Only top-level types match, by simple name, and the GameController assembly is
            // searched before the Engine one; the first match wins.
            foreach (Assembly a in new[] { typeof(GameController).Assembly, typeof(Engine).Assembly })
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && !t.IsNested)
                        return t;
            return null;
        }

        static GameObject FindObject(string name)
        {
            List<GameObject> all = Engine.SceneObjects.Where(go => go.name == name).ToList();
            // Several objects can share a name (each level builds spawn points with the same
            // names); one active in the hierarchy is preferred, else the first inactive one, and
            // null means no object has that name.
            return all.FirstOrDefault(go => go.activeInHierarchy) ?? all.FirstOrDefault();
        }

        static object Target(Type type, string typeName)
        {
            // FindObjectOfType returns only objects on active GameObjects, so a type whose objects
            // are all inactive fails here with "no active".
            UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(type);
            if (found == null)
                throw new InvalidOperationException("no active " + typeName);
            return found;
        }

        /// <summary>
        /// The last dot splits owner from method, so the owner part may itself contain dots. Every
        /// word after the target is one argument, and the method is picked by name and that count,
        /// never by argument types. A type name is tried first; otherwise the named GameObject and
        /// then each of its components, in GetComponents order, are searched, and the first that
        /// has a matching public method becomes the instance.
        /// </summary>
        static void Tap(List<string> words)
        {
            string target = words[1];
            int dot = target.LastIndexOf('.');
            string owner = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            int argCount = words.Count - 2;
            Type type = FindType(owner);
            object instance = null;
            MethodInfo method = null;
            if (type == null)
            {
                GameObject go = FindObject(owner);
                if (go == null)
                    throw new InvalidOperationException("no type or object named " + owner);
                // The GameObject's own method, else one of its components' (a Button's Press).
                foreach (object candidate in new object[] { go }.Concat(go.GetComponents<Component>()))
                {
                    method = Method(candidate.GetType(), methodName, argCount);
                    if (method != null)
                    {
                        instance = candidate;
                        break;
                    }
                }
                type = typeof(GameObject);
            }
            else
                method = Method(type, methodName, argCount);
            if (method == null)
                throw new InvalidOperationException("no public " + owner + "." + methodName + " taking " + argCount + " argument(s)");
            // Instance methods found through a type name run on that type's active instance;
            // static methods are invoked with whatever instance is set, which Invoke ignores.
            if (!method.IsStatic && instance == null)
                instance = Target(type, owner);
            ParameterInfo[] ps = method.GetParameters();
            // Each parameter's text is converted by Parse to its declared type, in order; a text
            // that fails to parse throws before the method is called, so nothing runs with half
            // its arguments.
            object[] args = ps.Select((p, i) => Parse(words[i + 2], p.ParameterType)).ToArray();
            method.Invoke(instance, args);
        }

        /// <summary>
        /// Public instance and static methods, inherited ones included, are candidates; if
        /// overloads share the name and parameter count, whichever GetMethods lists first is used.
        /// </summary>
        static MethodInfo Method(Type type, string name, int argCount)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
        }

        /// <summary>
        /// Walks a dotted path from a type's active instance or a named object through public
        /// fields and properties, reading every step but the last and writing the converted value
        /// into the last. A public static field is written directly only when the path has exactly
        /// two parts; a longer path starting at the same type walks from the active instance
        /// instead.
        /// </summary>
        static void Set(List<string> words)
        {
            string[] path = words[1].Split('.');
            if (path[0] == "Input")
            {
                // Substring(6) drops the "Input." prefix, so set "Input.Mouse X" 0.5 sets the axis
                // named Mouse X to 0.5.
                Engine.SetAxis(words[1].Substring(6), float.Parse(words[2], inv));
                return;
            }
            Type type = FindType(path[0]);
            FieldInfo shared = type == null ? null : type.GetField(path[1], BindingFlags.Public | BindingFlags.Static);
            if (shared != null && path.Length == 2)
            {
                shared.SetValue(null, Parse(words[2], shared.FieldType));
                return;
            }
            // A type name needs an active instance (Target throws otherwise), while an object name
            // can resolve to an inactive object, because FindObject falls back to one.
            object current = type != null ? Target(type, path[0]) : FindObject(path[0]);
            if (current == null)
                throw new InvalidOperationException("no type or object named " + path[0]);
            for (int i = 1; i < path.Length; i++)
            {
                Type t = current.GetType();
                // A field wins over a property of the same name; only public instance members are
                // reachable from here on.
                FieldInfo f = t.GetField(path[i], BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo p = f == null ? t.GetProperty(path[i], BindingFlags.Public | BindingFlags.Instance) : null;
                if (f == null && p == null)
                    throw new InvalidOperationException("no public " + path[i] + " on " + t.Name);
                Type memberType = f != null ? f.FieldType : p.PropertyType;
                // Only the last step converts the text, to that member's own type: set
                // Ring1.transform.position 0,20,20 reads Ring1's Transform, then writes its
                // position as the Vector3 (0, 20, 20).
                if (i == path.Length - 1)
                {
                    object value = Parse(words[2], memberType);
                    if (f != null)
                        f.SetValue(current, value);
                    else
                        p.SetValue(current, value);
                }
                else
                    current = f != null ? f.GetValue(current) : p.GetValue(current);
            }
        }

        static void Key(List<string> words)
        {
            // The key name is matched to KeyCode ignoring case; the word "down" presses the key
            // and any other word releases it.
            Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[2] == "down");
        }

        static void Move(List<string> words)
        {
            GameObject go = FindObject(words[1]);
            if (go == null)
                throw new InvalidOperationException("no object named " + words[1]);
            // Writes transform.position directly from "x,y,z" text, with missing parts read as 0;
            // the object is placed, not steered.
            go.transform.position = (Vector3)Parse(words[2], typeof(Vector3));
        }

        /// <summary>
        /// Strings pass through unchanged, numbers use the invariant culture, and bool and enum
        /// names ignore case. GameObject and component types are looked up by object name and give
        /// null when no such object exists, so a wrong name is passed on as null instead of failing
        /// here. Any other type goes through Convert.ChangeType, which throws for types that do not
        /// implement IConvertible.
        /// </summary>
        static object Parse(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(int))
                return int.Parse(text, inv);
            if (type == typeof(float))
                return float.Parse(text, inv);
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                // Comma-separated parts fill x, y and z in order and absent ones become 0: "1,2"
                // gives (1, 2, 0). Parts after the third are parsed but do not reach the vector.
                float[] v = text.Split(',').Select(s => float.Parse(s, inv)).ToArray();
                Vector3 vec = new Vector3(v[0], v.Length > 1 ? v[1] : 0, v.Length > 2 ? v[2] : 0);
                // A Vector2 comes from the Vector3 by Unity's implicit conversion, which keeps x
                // and y.
                return type == typeof(Vector3) ? (object)vec : (Vector2)vec;
            }
            if (type == typeof(GameObject))
                return FindObject(text);
            // The component comes from the named object's GetComponent, so that object must carry
            // the type or the argument is null.
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = FindObject(text);
                return go == null ? null : go.GetComponent(type);
            }
            return Convert.ChangeType(text, type, inv);
        }

        /// <summary>
        /// With a name, prints the active instance of that type or, failing a type, the named
        /// object with its components; without one, prints the scene header, the active object tree
        /// and the visible texts.
        /// </summary>
        static void Show(string typeName)
        {
            if (typeName != null)
            {
                Type type = FindType(typeName);
                if (type != null)
                {
                    object target = Target(type, typeName);
                    // The instance is cast to Component to name its GameObject, so show with a
                    // type name expects a component type.
                    Console.WriteLine(typeName + " on " + ((Component)target).gameObject.name + ":");
                    ShowMembers(target, "  ");
                    return;
                }
                GameObject go = FindObject(typeName);
                if (go == null)
                    throw new InvalidOperationException("no type or object named " + typeName);
                Console.WriteLine(go.name + " at " + Describe(go.transform.position) + ", rotation " + Describe(go.transform.eulerAngles) + ":");
                // Transform is left out because the header line already gives position and
                // rotation.
                foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
                {
                    Console.WriteLine("  " + c.GetType().Name + ":");
                    ShowMembers(c, "    ");
                }
                return;
            }
            Console.WriteLine("Scene: " + Engine.ActiveSceneName + "   time " + Time.time.ToString("0.00", inv) + " s, timeScale " + Time.timeScale.ToString(inv));
            Console.WriteLine("Objects:");
            // Only roots active in the hierarchy start a tree; ShowTree then skips inactive
            // children.
            foreach (GameObject root in Engine.SceneObjects.Where(go => go.transform.parent == null && go.activeInHierarchy))
                ShowTree(root.transform, 1);
            Console.WriteLine("Texts:");
            // Lists every active object whose enabled Text has content; line breaks become " / "
            // so each text stays on one output line.
            foreach (GameObject go in Engine.SceneObjects.Where(go => go.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " / "));
            }
        }

        // Public fields and properties, without the ones every component has. A renderer's material(s) would make its
        // own copies when read; its sharedMaterial(s) show the same.
        static void ShowMembers(object target, string indent)
        {
            Type type = target.GetType();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                Console.WriteLine(indent + f.Name + " = " + Describe(f.GetValue(target)));
            // Indexed properties are skipped because they cannot be read without index arguments,
            // and members declared on Component and UnityEngine.Object (such as name and
            // gameObject) are left out. A getter that throws stops the listing and reaches Run as
            // an error.
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component)
                    && p.DeclaringType != typeof(UnityEngine.Object) && !(target is Renderer && p.Name.StartsWith("material")))
                    Console.WriteLine(indent + p.Name + " = " + Describe(p.GetValue(target)));
        }

        /// <summary>
        /// Prints one name per line, two spaces per depth; roots are passed depth 1, so they get
        /// two spaces and their children four.
        /// </summary>
        static void ShowTree(Transform t, int depth)
        {
            Console.WriteLine(new string(' ', depth * 2) + t.name);
            // A child is visited only when it is active itself, which under a parent already
            // active in the hierarchy means it is active in the hierarchy too.
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    ShowTree(child, depth + 1);
        }

        /// <summary>
        /// Turns a value into one readable line for show and prefs; the order of the branches
        /// decides which description a value gets.
        /// </summary>
        static string Describe(object value)
        {
            if (value == null)
                return "null";
            // A live Material shows its name and color; a destroyed one tests false and falls to
            // the next branch, printing "null (destroyed)".
            if (value is Material m && m)
                return m.name + " " + m.color;
            // Destroyed Unity objects test false while the C# reference is still non-null, which
            // the bool test tells apart from a real null.
            if (value is UnityEngine.Object o)
                return o ? o.name : "null (destroyed)";
            // Strings must be tested before IEnumerable, since a string is also a sequence of
            // characters and would otherwise print as a list of them.
            if (value is string s)
                return "\"" + s + "\"";
            // Lists and arrays recurse through Describe, so their elements get the same
            // formatting.
            if (value is IEnumerable list)
                return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
            // Numbers and other IFormattable values print with the invariant culture, so floats
            // always use a dot.
            if (value is IFormattable f)
                return f.ToString(null, inv);
            return value.ToString();
        }

        /// <summary>
        /// Prints every key and value of Engine.Prefs, values formatted like any shown member.
        /// </summary>
        static void Prefs()
        {
            foreach (KeyValuePair<string, object> kv in Engine.Prefs)
                Console.WriteLine("  " + kv.Key + " = " + Describe(kv.Value));
        }
    }
}
