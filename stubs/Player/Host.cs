// The host's part, standing in for the Unity player: points the engine's web requests at the server
// stand-in, loads the stand-in scenes and carries out the commands show, click, type, toggle, wait
// and quit.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    // Starts the app as a new process would: the scripts' statics cleared, the first scene loaded.
    public Host(string server, string dataPath)
    {
        HttpClient.DefaultProxy = new WebProxy(server);
        Application.persistentDataPath = dataPath;
        foreach (var f in typeof(Common).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Loop.Reset();
        Loop.Build(Scenes.Prefabs);
        Scenes.Register();
        SceneManager.LoadScene("Login");
        Loop.RunDue();
    }

    // Carries out one command, then what is due; false once the app has ended.
    public bool Run(string line)
    {
        var words = line.Trim().Split(' ', 3);
        try
        {
            switch (words[0])
            {
                case "show": Console.Write(Show()); break;
                case "click": Loop.Send(Get(words[1]), words[2]); break;
                case "type": Get(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty; break;
                case "toggle": Get(words[1]).GetComponent<Toggle>().isOn ^= true; break;
                case "wait": Loop.Wait(words.Length > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : (double?)null); break;
                case "quit": return false;
                case "": break;
                default: Console.WriteLine("commands: show, click PATH METHOD, type PATH TEXT, toggle PATH, wait [SECONDS], quit"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is NullReferenceException || e is FormatException)
        {
            Console.WriteLine("cannot: " + line);
        }
        Loop.RunDue();
        return !Loop.quit;
    }

    static GameObject Get(string path) => Loop.Find(path) ?? throw new NullReferenceException();

    // Each active object, indented under its parent, with what it shows.
    public string Show()
    {
        var text = new StringBuilder();
        void Print(GameObject go, int depth)
        {
            if (!go.activeSelf) return;
            text.Append(new string(' ', 2 * depth)).Append(go.name);
            foreach (var c in Loop.Components(go))
                text.Append(c switch
                {
                    Text t => " \"" + t.text.Replace("\n", "\\n") + "\"",
                    InputField f => " [input: " + f.text + "]",
                    Toggle t => t.isOn ? " [on]" : " [off]",
                    Image i => " [image" + (i.sprite == null ? "" : " " + i.sprite.name) + (i.fillAmount != 1 ? " fill " + i.fillAmount : "") + (i.color.a <= 0 ? " clear" : "") + "]",
                    AudioSource a => " [sound" + (a.clip == null ? "" : " " + a.clip.name) + (a.isPlaying ? " playing" : "") + (a.volume != 1 ? " volume " + a.volume : "") + "]",
                    _ => "",
                });
            text.AppendLine();
            foreach (var child in Loop.Children(go)) Print(child, depth + 1);
        }
        foreach (var root in Loop.Roots.ToList()) Print(root, 0);
        return text.ToString();
    }
}
