// Plays the player's part: `<Script>[#n] <method> [argument]` calls a public method of the n-th
// active script of that type as a button would, `wait <seconds>` runs frames, `touch <x> <y>
// [<dx> <dy>]` and `release` put down, move and lift finger 0 for a frame, `tilt <x>` tilts the
// phone, and Screen() lists what the loaded scenes show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using RensaVex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Holds no state of its own: each command acts on Engine, Input and the objects of the loaded
    /// scenes.
    /// </summary>
    public static class Shell
    {
        /// <summary>Registers the scene builders and loads startScene with fresh game state.</summary>
        public static void Boot()
        {
            // Nulling the managers' static fields along with Engine.Reset leaves nothing from an
            // earlier boot reachable through them.
            Engine.Reset();
            RensaVexGameGlobals.gameGlobals = null;
            RensaVexChampionShipManager.championShipManager = null;
            RensaVexFieldManager.fieldManager = null;
            RensaVexQuickMatchManager.quickMatchManager = null;
            PlayerCapabilityDataManager.playerCapabilityDataManager = null;
            Scenes.Register();
            SceneManager.LoadScene("startScene");
            Settle();
        }

        /// <summary>Runs the frames that finish a pending load and start its scripts.</summary>
        static void Settle()
        {
            // This frame runs even when no load is pending, so Settle always advances at least
            // three frames, even after a call that loads nothing.
            Engine.Frame();
            while (Engine.isLoading) Engine.Frame();
            Engine.Frame();
            Engine.Frame();
        }

        /// <summary>Runs one command; returns the error it ended with, or null.</summary>
        public static string Run(string line)
        {
            // Three words at most keep the argument whole: "Menu setName big red" gives Menu,
            // setName and "big red". An empty line makes words[0] throw, and the catch reports it
            // like any other error.
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words[0] == "wait")
                {
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return null;
                }
                if (words[0] == "touch" || words[0] == "release" || words[0] == "tilt")
                {
                    // Split again without a limit, as touch can carry four numbers; a word that is
                    // not a number throws FormatException, and release leaves v empty.
                    float[] v = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    // No frame runs, and Input.EndFrame leaves acceleration alone, so the tilt
                    // holds until the next tilt command.
                    if (words[0] == "tilt") Input.acceleration.x = v[0];
                    else
                    {
                        // Exactly one frame runs, so scripts see Began, Moved or Ended once;
                        // EndFrame then makes a held finger Stationary and drops a lifted one.
                        Input.touches = new[] { Finger(words[0] == "touch", v) };
                        Engine.Frame();
                    }
                    return null;
                }
                // Any other lone word ends here, with the usage text as its error.
                if (words.Length < 2) throw new ArgumentException("usage: <Script>[#n] <method> [argument] | wait <seconds> | touch <x> <y> [<dx> <dy>] | release | tilt <x> | quit");
                Call(words[0], words[1], words.Length > 2 ? words[2] : null);
                Settle();
                return null;
            }
            catch (Exception e)
            {
                // Invoke wraps what the called method throws in TargetInvocationException;
                // unwrapping reports the game's own message.
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("error: " + e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// Finger 0 put down (Began) or moved (Moved) to a point, its delta given or else the way
        /// it moved; or lifted (Ended) where it was.
        /// </summary>
        static Touch Finger(bool down, float[] v)
        {
            bool on = Input.touchCount > 0;
            Touch t = on ? Input.touches[0] : new Touch();
            if (!down)
            {
                if (!on) throw new ArgumentException("no finger is on the screen");
                t.phase = TouchPhase.Ended;
                return t;
            }
            var p = new Vector2(v[0], v[1]);
            // The delta is read before the next lines overwrite t.position. With the finger at
            // (100, 200), "touch 130 260" gives Moved with delta (30, 60); with no finger it gives
            // Began with delta zero; "touch 130 260 5 0" gives delta (5, 0) either way. A third
            // number on its own is ignored.
            t.deltaPosition = v.Length > 3 ? new Vector2(v[2], v[3]) : on ? p - t.position : Vector2.zero;
            t.phase = on ? TouchPhase.Moved : TouchPhase.Began;
            t.position = p;
            return t;
        }

        static void Call(string script, string method, string argument)
        {
            int index = 0;
            int hash = script.IndexOf('#');
            // "Menu#2" gives index 2 and script "Menu".
            if (hash >= 0) { index = int.Parse(script.Substring(hash + 1)); script = script.Substring(0, hash); }
            // The RensaVex namespace is tried first, so "Team" and "RensaVex.Team" both resolve.
            Type type = typeof(Game).Assembly.GetType("RensaVex." + script) ?? typeof(Game).Assembly.GetType(script)
                ?? throw new ArgumentException("no script named " + script);
            UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
            if (found.Length <= index) throw new ArgumentException("no active " + script + (index > 0 ? " #" + index : "") + " on the screen");
            int argCount = argument == null ? 0 : 1;
            // The first public method with that name and parameter count wins; a method taking two
            // or more parameters can never be called from here.
            MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == argCount)
                ?? throw new ArgumentException(script + " has no public " + method + " taking " + argCount + " argument(s)");
            object[] args = argCount == 0 ? new object[0] : new[] { Parse(argument, m.GetParameters()[0].ParameterType) };
            object result = m.Invoke(found[index], args);
            // An iterator method runs none of its body until iterated, so a returned IEnumerator
            // is started as a coroutine on the same object.
            if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)found[index]).StartCoroutine(routine);
        }

        /// <summary>
        /// At most one decimal, invariant culture: (12.34, 5) prints "12.3, 5".
        /// </summary>
        static string Point(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "{0:0.#}, {1:0.#}", p.x, p.y);

        /// <summary>
        /// Only int, float, bool and enums (in any case) are converted; other parameter types get
        /// the raw string, which Invoke rejects unless a string fits.
        /// </summary>
        static object Parse(string s, Type t)
        {
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            return s;
        }

        /// <summary>The text of every active Text, the active panels and buttons, and the images that show a picture.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.Append("-- screen: ").Append(string.Join(" + ", Engine.loadedScenes)).Append(" --\n");
            var panels = new List<string>();
            var buttons = new List<string>();
            var images = new List<string>();
            foreach (GameObject go in GameObject.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject))
            {
                if (go.name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0 && go.GetComponent<Button>() == null) panels.Add(go.name);
                if (go.GetComponent<Button>() != null)
                {
                    CanvasGroup g = go.GetComponent<CanvasGroup>();
                    // A faded button shows its alpha, e.g. "Play (alpha 0.5)"; one at alpha 0 is
                    // still listed.
                    buttons.Add(go.name + (g != null && g.alpha < 1 ? " (alpha " + g.alpha.ToString(CultureInfo.InvariantCulture) + ")" : ""));
                }
                Image img = go.GetComponent<Image>();
                if (img != null && img.enabled && img.sprite != null && go.GetComponent<Button>() == null)
                    images.Add(go.name + (img.sprite.name != go.name ? "=" + img.sprite.name : ""));
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    sb.Append("  ").Append(go.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
            }
            // Each car's point is its screen position through Camera.main, the x, y that a touch
            // command needs to land on it.
            var cars = ((BriefingPlayerItem[])UnityEngine.Object.FindObjectsOfType(typeof(BriefingPlayerItem))).OrderBy(i => i.index)
                .Select(i => i.index + " " + i.player.name.Replace("(Clone)", "") + " at " + Point(Camera.main.WorldToScreenPoint(i.transform.position))).ToList();
            if (cars.Count > 0) sb.Append("cars (touch to swipe): ").Append(string.Join(", ", cars)).Append('\n');
            // Only the first team with isMyTeam and a players list is shown, at x and z, leaving
            // out the height y.
            Team mine = ((Team[])UnityEngine.Object.FindObjectsOfType(typeof(Team))).FirstOrDefault(t => t.isMyTeam && t.players != null);
            if (mine != null) sb.Append("my cars at x, z (* selected): ").Append(string.Join(", ", mine.players.Select(p => (p.isSelectedPlayer() ? "*" : "")
                + p.getTransform().name + " " + Point(new Vector2(p.getTransform().position.x, p.getTransform().position.z))))).Append('\n');
            if (panels.Count > 0) sb.Append("panels: ").Append(string.Join(", ", panels)).Append('\n');
            if (buttons.Count > 0) sb.Append("buttons: ").Append(string.Join(", ", buttons)).Append('\n');
            if (images.Count > 0) sb.Append("images: ").Append(string.Join(", ", images)).Append('\n');
            return sb.ToString();
        }
    }
}
