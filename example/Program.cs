// The example host: starts the game in the scene that Scene builds, runs its frames and feeds it the
// commands typed on stdin. See README.md for the command list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Command-line host for the example game. It builds the scene, then turns each line read from
/// standard input into clicks, key presses, colour picks, push messages or waits on the running
/// game.
/// </summary>
public static class Host {
    /// <summary>
    /// Stops reading as soon as the game asks to quit or stdin ends, and prints only the replies
    /// that are not empty.
    /// </summary>
    public static void Main() {
        Scene.Build();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
            string output = Execute(line);
            if (output.Length > 0) {
                Console.WriteLine(output);
            }
        }
        // When input runs out before any quit was requested, the run is ended with
        // Application.Quit, as the quit command would do.
        if (!Engine.quitRequested) {
            Application.Quit();
        }
    }

    /// <summary>
    /// Carries out one command and returns what it has to say.
    /// </summary>
    public static string Execute(string line) {
        // Runs of spaces count as one, so "  wait   2 " gives the words "wait" and "2".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return string.Empty;
        }
        // The rest is everything after the command word, with inner spaces kept, so "click
        // ButtonPlay_players" and names that hold spaces both reach Find whole.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0]) {
            case "wait":
                // The seconds are parsed with the invariant culture, so "0.5" reads the same on
                // any locale.
                Engine.Run(Number(words[1]));
                return string.Empty;
            case "click":
                Button button = (Button)Helpers.Find(rest, typeof(Button));
                if (button == null) {
                    return "no button " + rest;
                }
                // Checks run in order (found, shown in the hierarchy, interactable), and only then
                // are the listeners invoked, as a real click would.
                if (!button.gameObject.activeInHierarchy) {
                    return rest + " is not shown";
                }
                if (!button.interactable) {
                    return rest + " is not interactable";
                }
                button.onClick.Invoke();
                return string.Empty;
            case "key":
                // The key is taken by its KeyCode name, such as "LeftArrow". One frame's time is
                // then run so that Update methods reading Input.GetKeyDown see the press.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                Engine.Run(Time.deltaTime);
                return string.Empty;
            case "color":
                // The picker is found by the name Scene gives it under PanelColorChanger.
                ColorPicker picker = (ColorPicker)Helpers.Find("Picker 2.0", typeof(ColorPicker));
                if (!picker.gameObject.activeInHierarchy) {
                    return "the colour picker is not shown";
                }
                // Channels are Unity floats, so "color 1 0 0" sets red.
                picker.CurrentColor = new Color(Number(words[1]), Number(words[2]), Number(words[3]));
                return string.Empty;
            case "push":
                Dictionary<string, object> data = new Dictionary<string, object>();
                for (int i = 1; i < words.Length; i++) {
                    // Only the first '=' splits. "a=b=c" gives key "a" and value "b=c", a word
                    // without '=' gets an empty value, and a repeated key keeps its last value.
                    string[] pair = words[i].Split('=', 2);
                    data[pair[0]] = pair.Length > 1 ? pair[1] : string.Empty;
                }
                OneSignal.Deliver("push", data);
                return string.Empty;
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return string.Empty;
            default:
                return "unknown command " + words[0] + " (wait S, click NAME, key KEYCODE, color R G B, push KEY=VALUE..., show, quit)";
        }
    }

    static float Number(string word) {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The menu state and every Text on screen.
    /// </summary>
    static string Show() {
        // Controller.instance is tested with Unity's object truth, so "starting" shows until a
        // controller exists.
        StringBuilder screen = new StringBuilder("Menu: " + (Controller.instance ? Controller.instance.currentGameMenu.ToString() : "starting"));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
            // Newlines inside a Text become " / ", so each object stays on one output line.
            screen.Append("\n" + text.name + ": " + text.text.Replace("\n", " / "));
        }
        return screen.ToString();
    }
}
