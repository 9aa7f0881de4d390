// Plays Unity's part for the game: loads the menu scene, then runs the player's input, a line at a
// time, from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    /// <summary>
    /// Searches each type for its own members only, public or not; callers that need inherited
    /// members walk the base types themselves, one level at a time.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Set by Application.quitting; the loop checks it before reading the next line, so the command
    /// that quits still finishes and nothing after it runs.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Load(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Blank lines and lines whose first character is # are skipped without an echo; a #
            // after leading spaces is not skipped, since this check uses the untrimmed line.
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Methods and setters reached by reflection wrap what they throw, so the inner
                // exception's message is printed; the loop goes on with the next line either way.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Loads a scene of the build and runs its first frame, so its scripts have started.
    /// </summary>
    public static void Load(int buildIndex)
    {
        Scenes.Register();
        SceneManager.LoadScene(buildIndex);
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // At most three words: the command or object, the next word, and the rest kept whole, so
        // "set Car CustomVehicleStats.PlayerCanUse true" gives set, Car and
        // "CustomVehicleStats.PlayerCanUse true".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                // The seconds are parsed with a dot as the decimal mark, whatever the machine's
                // culture.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "axis":
                // Drops "axis " and splits at the last space, so an axis name may hold spaces:
                // "axis Mouse X 0.5" sets "Mouse X" to 0.5.
                string axis = line.Trim().Substring(5);
                int cut = axis.LastIndexOf(' ');
                CrossPlatformInputManager.SetAxis(axis.Substring(0, cut), float.Parse(axis.Substring(cut + 1), CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(Find(words[1]));
                break;
            case "set":
                // The member is Type.name up to the first space and the value is all that follows,
                // so a value may hold spaces; a member written without a dot ends in an error.
                string[] member = words[2].Split(' ', 2)[0].Split('.');
                // Matches the component by its short type name; when none matches, First throws
                // and Main prints the error.
                Component target = Find(words[1]).GetComponents<Component>().First(c => c.GetType().Name == member[0]);
                Assign(target, member[1], words[2].Split(' ', 2)[1]);
                break;
            default:
                // Any other first word is an object path, followed by a method name and an
                // optional argument.
                Call(Find(words[0]), words[1], words.Length > 2 ? words[2] : null);
                break;
        }
    }

    /// <summary>
    /// Finds an object by name, or by a path of names such as DefaultCar/EntrancePoint; where
    /// several share a name, the newest.
    /// </summary>
    public static GameObject Find(string path)
    {
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            // The first name is looked up among all objects, inactive ones included, so it need
            // not be a root; each later name only among the children of the previous match.
            var candidates = found == null
                ? UnityEngine.Object.FindObjectsOfType<Transform>(true)
                : Enumerable.Range(0, found.childCount).Select(found.GetChild);
            // Of several matches the last one in the order they come back is kept; among children
            // that is the one added last.
            found = candidates.LastOrDefault(t => t.name == part);
            if (!found) throw new ArgumentException("no object " + path);
        }
        return found.gameObject;
    }

    /// <summary>
    /// Calls the method on each of the object's scripts that has it, as a button or the physics
    /// engine would: nothing reaches an inactive object, and no trigger or hit a disabled collider.
    /// </summary>
    public static void Call(GameObject receiver, string method, string argument = null)
    {
        if (!receiver.activeInHierarchy) throw new InvalidOperationException(receiver.name + " is inactive");
        // For trigger and collision messages the argument names the other object; a disabled
        // collider on either side drops the call without an error, while a missing collider blocks
        // nothing.
        if (method.StartsWith("OnTrigger") || method.StartsWith("OnCollision"))
        {
            Collider own = receiver.GetComponent<Collider>();
            Collider other = Find(argument).GetComponent<Collider>();
            if ((own && !own.enabled) || (other && !other.enabled)) return;
        }
        bool called = false;
        foreach (MonoBehaviour script in receiver.GetComponents<MonoBehaviour>())
        {
            // Walks from the script's own type up to MonoBehaviour, so an inherited method is
            // found and the most derived declaration is the one called.
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // A method fits when it needs no more arguments than were given, so with an
                // argument a parameterless method also fits, and the argument is then dropped.
                MethodInfo m = t.GetMethods(Members | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= (argument == null ? 0 : 1));
                if (m == null) continue;
                ParameterInfo[] parameters = m.GetParameters();
                // Only the first parameter takes the converted argument; every other one gets its
                // default value.
                object[] args = parameters.Select((p, i) => i == 0 && argument != null ? Convert(argument, p.ParameterType, receiver) : p.DefaultValue).ToArray();
                m.Invoke(script, args);
                called = true;
                break;
            }
        }
        // Every script that has the method is called, once each; it is an error only when none has
        // it.
        if (!called) throw new MissingMethodException(receiver.name + " has no " + method);
    }

    static void Assign(Component target, string name, string value)
    {
        // Public properties are tried first, then fields of any access through Scenes.FieldOf,
        // which also searches base types.
        PropertyInfo p = target.GetType().GetProperty(name);
        if (p != null) p.SetValue(target, Convert(value, p.PropertyType, target.gameObject));
        else
        {
            FieldInfo f = Scenes.FieldOf(target, name);
            f.SetValue(target, Convert(value, f.FieldType, target.gameObject));
        }
    }

    static object Convert(string text, Type type, GameObject receiver)
    {
        // Tried in order: the text itself, a Vector3 written as 1,0,2, then numbers and bools, and
        // otherwise the text is an object path for Find.
        if (type == typeof(string)) return text;
        if (type == typeof(Vector3))
        {
            float[] v = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (type.IsPrimitive) return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        GameObject other = Find(text);
        if (type == typeof(GameObject)) return other;
        if (type == typeof(Collision))
        {
            Rigidbody own = receiver.GetComponent<Rigidbody>();
            Rigidbody body = other.GetComponent<Rigidbody>();
            // Velocity of the other object relative to the receiver, a missing Rigidbody counting
            // as still: other (0, 0, 10) and own (0, 0, 4) give (0, 0, 6).
            Vector3 velocity = (body ? body.velocity : Vector3.zero) - (own ? own.velocity : Vector3.zero);
            return new Collision(other, velocity, other.transform.position);
        }
        return other.GetComponent(type);
    }

    /// <summary>
    /// Prints the object's state and the fields and properties of its components.
    /// </summary>
    public static void Show(GameObject shown)
    {
        Transform t = shown.transform;
        Console.WriteLine($"{shown.name}: active {shown.activeSelf} (in hierarchy {shown.activeInHierarchy}), layer {shown.layer}, tag {shown.tag}, "
            + $"position {t.position}, rotation {t.eulerAngles}, parent {Format(t.parent)}"
            + (t is RectTransform r ? $", anchoredPosition3D {r.anchoredPosition3D}" : ""));
        // The Transform is skipped, as its state is already on the first line.
        foreach (Component c in shown.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var values = new System.Collections.Generic.List<string>();
            // Each level from the concrete type up to Component prints its own members, so
            // inherited ones appear too.
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // The stand-ins show their public state; the game's scripts all of theirs.
                BindingFlags visible = type.Assembly == typeof(Component).Assembly ? BindingFlags.Public | BindingFlags.DeclaredOnly : Members;
                // Backing fields of auto-properties, whose names hold '<', and constants are left
                // out; static fields are read with a null target.
                foreach (FieldInfo f in type.GetFields(visible | BindingFlags.Instance | BindingFlags.Static).Where(f => !f.Name.Contains('<') && !f.IsLiteral))
                {
                    values.Add(f.Name + "=" + Format(f.GetValue(f.IsStatic ? null : c)));
                }
                // A getter that throws ends the whole Show, and Main prints the error.
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    values.Add(p.Name + "=" + Format(p.GetValue(c)));
                }
            }
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
        }
    }

    static string Format(object value)
    {
        // Order matters: string comes before IEnumerable because a string is enumerable, and
        // IDictionary before IEnumerable so maps print as key: value pairs.
        switch (value)
        {
            case null:
                return "null";
            case GameObject g:
                // A destroyed object that is still referenced converts to false and prints as
                // null.
                return g ? g.name : "null";
            case Component c:
                return c ? c.name : "null";
            case string s:
                return "\"" + s + "\"";
            case IDictionary d:
                return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(d[k]))) + "}";
            case IEnumerable e:
                return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            default:
                return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
