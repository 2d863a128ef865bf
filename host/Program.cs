// The part that the Unity host would play: loads a scene, feeds it typed input and prints what the
// screen shows, as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using static System.FormattableString;

public class Game
{
    private readonly TextWriter screen;
    // What each object showed at the last print; null while hidden.
    private readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

    public Game(string scene, TextWriter screen)
    {
        this.screen = screen;
        Engine.Clear();
        Input.Hold(0, 0, new string[0]);
        Engine.loadScene = Load;
        Load(scene);
        Engine.Frame();
        Show();
    }

    public bool Quit => Engine.quit;

    private void Load(string scene)
    {
        shown.Clear();
        Scenes.Build(scene);
        screen.WriteLine("scene " + scene);
    }

    // One typed line: what is held, then optionally the seconds to hold it.
    public void Type(string line)
    {
        float h = 0, v = 0, seconds = 0.1f;
        List<string> buttons = new List<string>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            switch (word)
            {
                case "left": h = -1; break;
                case "right": h = 1; break;
                case "up": v = 1; break;
                case "down": v = -1; break;
                case "jump": buttons.Add("Jump"); break;
                case "slash": buttons.Add("Slash"); break;
                case "talk": buttons.Add("TalkButton"); break;
                case "wait": break;
                default:
                    if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) break;
                    screen.WriteLine("unknown word: " + word);
                    return;
            }
        }
        Input.Hold(h, v, buttons);
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime) && !Engine.quit; frame++) Engine.Frame();
        Show();
        if (Engine.quit) screen.WriteLine("quit");
    }

    // Prints each object whose look changed since the last print, and the sounds it played.
    private void Show()
    {
        foreach (GameObject g in shown.Keys.Where(g => !Engine.objects.Contains(g)).ToArray())
        {
            screen.WriteLine(g.name + " destroyed");
            shown.Remove(g);
        }
        foreach (GameObject g in Engine.objects.ToArray())
        {
            if (g.GetComponent<Renderer>() == null && g.GetComponent<Light>() == null && g.GetComponent<AudioSource>() == null) continue;
            string look = Look(g), sounds = "";
            foreach (AudioSource a in g.transform.GetComponents<AudioSource>())
            {
                foreach (IGrouping<float, float> pitch in a.played.GroupBy(p => p)) sounds += Invariant($" sound {a.clip}@{pitch.Key:0.00} x{pitch.Count()}");
                a.played.Clear();
            }
            shown.TryGetValue(g, out string before);
            if (look != before || sounds != "") screen.WriteLine((look ?? g.name + " hidden") + sounds);
            shown[g] = look;
        }
    }

    private static string Look(GameObject g)
    {
        Renderer r = g.GetComponent<Renderer>();
        TextMesh text = g.GetComponent<TextMesh>();
        SpriteRenderer sprite = r as SpriteRenderer;
        if (!g.activeInHierarchy || r != null && !r.enabled || text?.text == "" || sprite != null && sprite.sprite == null) return null;
        Vector3 p = g.transform.position;
        string look = Invariant($"{g.name} at ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})");
        if (g.transform.localScale.x < 0) look += " facing left";
        if (text != null) look += " \"" + text.text.Replace("\n", "\\n") + "\"";
        if (sprite != null) look += " sprite " + sprite.sprite.name;
        if (r != null) look += Invariant($" alpha {(sprite != null ? sprite.color.a : r.material.color.a):0.00}");
        if (g.GetComponent<Light>() != null) look += Invariant($" light {g.GetComponent<Light>().intensity:0.00}");
        Animator anim = g.GetComponent<Animator>();
        if (anim?.state != null) look += " playing " + anim.state;
        if (anim != null && anim.bools.Count > 0) look += " [" + string.Join(" ", anim.bools) + "]";
        return look;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Title";
        if (!Scenes.names.Contains(scene))
        {
            Console.WriteLine("no scene " + scene + "; the scenes are " + string.Join(", ", Scenes.names));
            return 1;
        }
        Game game = new Game(scene, Console.Out);
        string line;
        while (!game.Quit && (line = Console.ReadLine()) != null) game.Type(line);
        return 0;
    }
}
