// The scenes Title, Town and Platform, built in code as the Unity editor's scene files would set
// them up: the objects that the scripts use, with the real scripts and their serialized fields.
// Art is not shipped: each sprite is a blank placeholder with a name.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static readonly string[] names = { "Title", "Town", "Platform" };

    public static void Build(string scene)
    {
        if (scene == "Title") Title();
        else if (scene == "Town") Town();
        else Platform();
    }

    private static void Title()
    {
        GameObject fade = SpriteObject("fade", "white", 0, 0);
        fade.GetComponent<SpriteRenderer>().color = Color.clear;
        GameObject clash = Make("clash", 0, 0);
        Add<Light>(clash, "intensity", 4.5f);
        clash.AddComponent<CLASH>();
        GameObject villain = SpriteObject("villain", "villain", 2, 0, null, false);
        GameObject hero = Hero(-1, false, fade);
        (GameObject textbox, GameObject text, GameObject portrait, GameObject name) = Textbox(false);

        GameObject camera = Make("camera", 0, 0, -10);
        GameObject top = Make("top", 0, -20, -10), bottom = Make("bottom", 0, -60, -10);
        GameObject[] stats = new[] { "timePlayed", "expEarned", "bKilled", "bLib", "ducatsEarned" }
            .Select((stat, i) => Text(stat, "", 0, -21 - i, top)).ToArray();
        Add<CreditsCam>(camera, "top", top, "bottom", bottom, "timePlayed", stats[0], "expEarned", stats[1],
            "bKilled", stats[2], "bLib", stats[3], "ducatsEarned", stats[4]);
        Sound(camera, "music");

        // Off to the hero's left, so that running in (+1) brings them beside the hero.
        GameObject[] companions = new[] { "Elizabeth", "Zebulon", "Heal-o-Mat" }.Select((companion, i) =>
        {
            GameObject g = SpriteObject(companion, companion, -10 - 1.5f * i, 0, null, false);
            Add<NPCRun>(g, "speed", 5f, "runTime", 1.5f);
            return g;
        }).ToArray();

        GameObject prompt = Text("prompt", "Press any key", 0, -2);
        SpriteObject("cursor", "cursor", -3, -2, prompt);
        Sound(prompt, "noise1");
        Sound(prompt, "noise2");
        Sound(prompt, "hit");
        Add<StartButton>(prompt, "pingTime", 0.5f, "fadeSprite", fade, "clash", clash, "defeated", villain, "protag", hero,
            "credits", camera, "textbox", textbox, "text", text, "portrait", portrait, "name", name,
            "lizNPC", companions[0], "zebNPC", companions[1], "healoNPC", companions[2],
            "liz", new Sprite("liz"), "zeb", new Sprite("zeb"), "healo", new Sprite("healo"));
    }

    private static void Town()
    {
        GameObject overlay = SpriteObject("fadeIn", "black", 0, 0);
        overlay.GetComponent<SpriteRenderer>().color = Color.black;
        GameObject screenFade = SpriteObject("screenFade", "black", 0, 0);
        screenFade.GetComponent<SpriteRenderer>().color = Color.clear;
        screenFade.AddComponent<ScreenFade>();
        GameObject hero = Hero(0, true, screenFade);
        GameObject talkHelper = Text("talkHelper", "Talk", 0, 1, hero);
        talkHelper.GetComponent<Renderer>().enabled = false;
        Add<TalkRadius>(hero, "talkHelper", talkHelper);
        hero.AddComponent<Collider>();
        Add<TownFadeIn>(overlay, "protag", hero);

        // Active from the start, so that Speechbox.Start has run before the first conversation.
        (GameObject textbox, GameObject text, GameObject portrait, GameObject name) = Textbox(true);
        object[] dialogue = { "textbox", textbox, "text", text, "name", name, "portrait", portrait, "protag", hero };
        Add<LizLeaving>(Talker("Elizabeth", "liz", 6), dialogue.Concat(new object[] { "faceThumb", new Sprite("liz") }).ToArray());
        Add<ZebLeaving>(Talker("Zebulon", "zeb", 12), dialogue.Concat(new object[] { "faceThumb", new Sprite("zeb") }).ToArray());
        Add<HealoLeaving>(Talker("Heal-o-Mat", "healo", 18), dialogue.Concat(new object[] { "faceThumb", new Sprite("healo") }).ToArray());
        GameObject station = Talker("save station", "idol", 24);
        Add<SaveIdol>(station, dialogue.Concat(new object[] { "faceThumb", new Sprite("idol"),
            "save", Text("save", "Save", 23, -4, null, false), "erase", Text("erase", "Erase", 25, -4, null, false),
            "savebutton", SpriteObject("saveHighlight", "highlight", 23, -4, null, false),
            "erasebutton", SpriteObject("eraseHighlight", "highlight", 25, -4, null, false) }).ToArray());

        GameObject house = Make("house", 30, 0);
        Add<Collider>(house, "size", new Vector3(4, 3, 3), "isTrigger", true);
        Add<WallHider>(house, "wallToHide", SpriteObject("wall", "wall", 30, 1), "doorToHide", SpriteObject("door", "door", 30, 0));

        GameObject exit = Make("exit", 38, 0);
        exit.tag = "FadeTrigger";
        Add<Collider>(exit, "size", new Vector3(2, 3, 3), "isTrigger", true);
    }

    private static void Platform()
    {
        if (LayerMask.NameToLayer("Ground") < 0) LayerMask.layers.Add("Ground");
        GameObject ground = SpriteObject("ground", "ground", 0, -0.5f);
        ground.layer = LayerMask.NameToLayer("Ground");
        Add<Collider>(ground, "size", new Vector3(40, 1, 1));

        GameObject player = Make("player", 0, 2);
        GameObject body = SpriteObject("body", "player", 0, 2, player);
        Make("groundCheck", 0, 1.4f, 0, player);
        Make("landAnimCheck", 0, 0.5f, 0, player);
        Add<Rigidbody2D>(player, "mass", 4f);
        player.AddComponent<Collider>();
        Add<Animator>(player).AddState("jump", "Jump", 0.5f);
        Sound(player, "jump");
        Add<PlayerControl>(player, "bodySprite", body, "body", player.GetComponent<Rigidbody2D>());
    }

    private static GameObject Hero(float x, bool active, GameObject fadeSprite)
    {
        GameObject hero = SpriteObject("hero", "hero", x, 0, null, active);
        GameObject killBox = SpriteObject("killBox", "slash", x + 0.8f, 0, hero, false);
        Add<Animator>(hero).AddState("protag_slash", "Slash", 0.3f);
        Sound(hero, "swing");
        Add<PlayerController>(hero, "bodySprite", hero, "speedDampener", 0.1f, "fadeSprite", fadeSprite, "killBox", killBox);
        return hero;
    }

    private static (GameObject, GameObject, GameObject, GameObject) Textbox(bool active)
    {
        GameObject textbox = Make("textbox", 0, -3, 0, null, active);
        GameObject text = Text("text", "", 0, -3, textbox);
        text.AddComponent<Speechbox>();
        Sound(text, "blip");
        return (textbox, text, SpriteObject("portrait", null, -4, -3, textbox), Text("name", "", -2, -2.5f, textbox));
    }

    // A character with a talk radius: a trigger tagged "TalkRadius".
    private static GameObject Talker(string name, string sprite, float x)
    {
        GameObject g = SpriteObject(name, sprite, x, 0);
        g.tag = "TalkRadius";
        Add<Collider>(g, "size", new Vector3(3, 3, 3), "isTrigger", true);
        return g;
    }

    private static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    private static GameObject Text(string name, string text, float x, float y, GameObject parent = null, bool active = true)
    {
        GameObject g = Make(name, x, y, 0, parent, active);
        Add<TextMesh>(g, "text", text);
        g.AddComponent<Renderer>();
        return g;
    }

    private static GameObject SpriteObject(string name, string sprite, float x, float y, GameObject parent = null, bool active = true)
    {
        GameObject g = Make(name, x, y, 0, parent, active);
        Add<SpriteRenderer>(g, "sprite", sprite == null ? null : new Sprite(sprite));
        return g;
    }

    private static void Sound(GameObject g, string clip) => Add<AudioSource>(g, "clip", clip);

    // Adds a component and sets its fields by name, public or private, as Unity's serializer does.
    private static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T component = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }
}
