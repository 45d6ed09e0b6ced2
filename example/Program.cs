/*
 * Runs a Unity scene from the console. Main fixes the default culture, builds the scene through
 * Start and prints the screen, then hands each input line to Command until input ends or a line
 * reads "quit". Command turns a verb and argument into a button click, a key press or a run of
 * frames, then adds a fresh Screen dump. Find and Screen both walk the scene through Shown, so
 * inactive objects and their children are hidden from commands and from output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part that the Unity player does. It builds the scene, runs frames
/// of 1/60 s and takes typed commands: click NAME, key NAME, wait SECONDS, quit.
/// </summary>
public static class Host
{
    /// <summary>
    /// One frame at 60 per second; Wait counts whole frames of this length.
    /// </summary>
    public const float Frame = 1 / 60f;
    public static GameObject Root { get; private set; }

    public static void Main()
    {
        // With the invariant culture as the default, the numbers Screen prints use a dot as the
        // decimal mark.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start()
    {
        Root = GameScene.Build();
        Root.SetActive(true);
        // One frame runs here, so the first screen printed shows the state after the first update.
        Engine.Step(Frame);
    }

    /// <summary>Runs one typed command and returns what it says, then the screen.</summary>
    public static string Command(string line)
    {
        // The line splits into at most two words, so a name with spaces stays whole. A blank line
        // gives no words, FirstOrDefault returns null, and the help text is the reply.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        string said = "";
        switch (words.FirstOrDefault())
        {
            case "click":
                Button button = Find(argument)?.GetComponent<Button>();
                if (button == null) said = "no button shown named " + argument;
                else button.onClick.Invoke();
                break;
            case "key":
                if (!Enum.TryParse(argument, out KeyCode key)) said = "no key named " + argument;
                else
                {
                    Engine.Press(key);
                    // One frame is stepped after the press.
                    Engine.Step(Frame);
                }
                break;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) said = "wait takes seconds";
                else Wait(seconds);
                break;
            default:
                said = "commands: click NAME, key NAME, wait SECONDS, quit";
                break;
        }
        return (said == "" ? "" : said + "\n") + Screen();
    }

    public static void Wait(float seconds)
    {
        // Example: wait 0.5 rounds to 30 frames, 0.005 rounds to 0 frames, and a negative time
        // runs none.
        for (int frames = (int)Math.Round(seconds / Frame); frames > 0; frames--) Engine.Step(Frame);
    }

    /// <summary>The first object shown with that name.</summary>
    public static GameObject Find(string name) => Shown(Root.transform).FirstOrDefault(t => t.name == name)?.gameObject;

    static IEnumerable<Transform> Shown(Transform node)
    {
        // An inactive node stops the walk, so its whole subtree is skipped.
        if (!node.gameObject.activeInHierarchy) yield break;
        yield return node;
        for (int i = 0; i < node.childCount; i++)
            foreach (var shown in Shown(node.GetChild(i))) yield return shown;
    }

    /// <summary>Each shown object that draws: name, position, scale, rotation and what it draws.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("--- screen\n");
        foreach (var node in Shown(Root.transform))
        {
            // An Image sprite comes before a SpriteRenderer one; a Text or a SkeletonGraphic found
            // below replaces either.
            string drawn = node.GetComponent<Image>()?.sprite.name ?? node.GetComponent<SpriteRenderer>()?.sprite.name;
            if (node.GetComponent<Text>() is Text text) drawn = "\"" + text.text + "\"";
            if (node.GetComponent<SkeletonGraphic>() is SkeletonGraphic skeleton) drawn = "anim " + skeleton.AnimationState.GetCurrent(0)?.animation.Name;
            // Objects that draw nothing are left out of the dump.
            if (drawn == null) continue;
            if (node.GetComponent<RectTransform>() is RectTransform rect) drawn += " width " + rect.sizeDelta.x.ToString("0");
            Vector3 position = node.position;
            // Position is in world space, scale is the world x scale, and rotation is the local z
            // angle.
            screen.AppendLine($"{node.name} ({position.x:0.00}, {position.y:0.00}) scale {node.lossyScale.x:0.00} rot {node.localRotation.eulerAngles.z:0} {drawn}");
        }
        return screen.ToString();
    }
}
