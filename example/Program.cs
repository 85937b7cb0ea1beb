// The start: plays Unity's part for the game's scripts. It registers the two scenes, loads
// "MainMenu" and runs one command a line from standard input until it ends, `quit` or
// Application.Quit:
//   wait SECONDS              advance game time in frames of 1/50 s
//   click NAME                click the button (or flip the toggle) on the active object NAME
//   call NAME MEMBER [ARG...] call a public method of a component or of the GameObject NAME, or read
//                             or set a public field; arguments are int, float, bool, string ("a b"),
//                             enum names or Vector3 written x,y,z
//   show                      the scene, time scale, texts, coloured or filled images, canvas groups
//   prefs                     the PlayerPrefs
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs a text-driven session over the game's scenes: Main registers and loads the scenes, then
/// splits each input line into words and hands them to Click, Call or Show, which all search
/// Engine.Objects by name. Call picks a matching method or field by reflection and turns each text
/// argument into the parameter's type through Convert. A quit flag, set by Application.quitting, is
/// checked before each line is read, so no further command runs after the game asks to quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The invariant culture makes "0.5" and "1,2,3" parse the same on every machine; Convert
        // splits Vector3 text on commas, which relies on the dot being the decimal mark.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(0.02f);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Each word is either a quoted run or a run of non-spaces, with quotes trimmed: call
            // Box ShowDialogueBox "Game over" hi gives five words, the fourth being Game over.
            string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            // Blank lines and comment lines are skipped without being echoed.
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            // A known command with the wrong word count, such as wait with no seconds, falls
            // through to unknown command.
            if (words[0] == "quit")
                break;
            else if (words[0] == "wait" && words.Length == 2)
                Engine.Run(float.Parse(words[1]));
            else if (words[0] == "click" && words.Length == 2)
                Click(words[1]);
            else if (words[0] == "call" && words.Length >= 3)
                Call(words[1], words[2], words.Skip(3).ToArray());
            else if (words[0] == "show")
                Show();
            else if (words[0] == "prefs")
                PlayerPrefs.All.ToList().ForEach(p => Console.WriteLine("  " + p.Key + " = " + p.Value));
            else
                Console.WriteLine("unknown command: " + line);
        }
    }

    static void Click(string name)
    {
        // The first object in Engine.Objects with that name wins, and inactive ones are ignored,
        // so a hidden button cannot be clicked. A Button is tried before a Toggle.
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        if (go != null && go.GetComponent<Button>() != null)
            go.GetComponent<Button>().onClick.Invoke();
        else if (go != null && go.GetComponent<Toggle>() != null)
            go.GetComponent<Toggle>().isOn = !go.GetComponent<Toggle>().isOn;
        else
            Console.WriteLine("no active button " + name);
    }

    static void Call(string name, string member, string[] args)
    {
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name);
        // The components come first and the GameObject last, so a component member shadows a
        // GameObject member of the same name.
        object[] targets = go == null ? new object[0] : go.GetComponents<Component>().Append<object>(go).ToArray();
        foreach (object target in targets)
        {
            // Overloads are matched by name and argument count only; the first with that count is
            // used, whatever its parameter types.
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
            FieldInfo field = target.GetType().GetField(member);
            try
            {
                if (method != null)
                {
                    object result = method.Invoke(target, method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
                    // A method returning an enumerator is started as a coroutine rather than
                    // printed.
                    if (result is IEnumerator routine)
                        ((MonoBehaviour)target).StartCoroutine(routine);
                    else if (method.ReturnType != typeof(void))
                        Console.WriteLine("  " + result);
                    return;
                }
                // With no argument the field is printed, with one it is set; more arguments move
                // on to the next target.
                if (field != null && args.Length <= 1)
                {
                    if (args.Length == 0)
                        Console.WriteLine("  " + field.GetValue(target));
                    else
                        field.SetValue(target, Convert(args[0], field.FieldType));
                    return;
                }
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the invoked method is reported by type and message
                // and ends the search.
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return;
            }
        }
        // Reached when the object is missing or none of its targets has a fitting method or field.
        Console.WriteLine("no member " + member + " on " + name);
    }

    /// <summary>
    /// "1.5,0,2" becomes Vector3(1.5, 0, 2), enums are parsed by name, and anything else goes
    /// through ChangeType, so "true" becomes a bool.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(Vector3))
        {
            float[] v = text.Split(',').Select(float.Parse).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (type.IsEnum)
            return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type);
    }

    static void Show()
    {
        Console.WriteLine("  scene " + Engine.sceneName + ", time scale " + Time.timeScale);
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            if (text != null)
                Console.WriteLine("  text " + go.name + ": " + text.text);
            // Only images that differ from a full, white, sprite-free image are listed, such as
            // one filled to 0.5.
            if (image != null && (image.fillAmount < 1f || image.color != Color.white || image.overrideSprite != null))
                Console.WriteLine("  image " + go.name + ": fill " + image.fillAmount.ToString("0.##") + ", colour " + image.color + (image.overrideSprite != null ? ", sprite " + image.overrideSprite.name : ""));
        }
        // Canvas groups are listed whether or not their object is active.
        foreach (CanvasGroup group in Engine.Objects.Select(o => o.GetComponent<CanvasGroup>()).Where(g => g != null))
            Console.WriteLine("  menu " + group.name + ": alpha " + group.alpha.ToString("0.##"));
    }
}
