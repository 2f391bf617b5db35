/*
 * Drives the game headlessly from standard input. Main registers every scene builder, loads the
 * splash scene and hands each input line to Run. Run splits a command into words and finds its
 * target among active objects by name. It then feeds the input to a UI control, a pointer handler,
 * a key, the mouse or a named input action, and advances one frame through Engine.Step. Show
 * prints the active hierarchy as an indented tree with each component's visible state, so a script
 * can check the result of its commands.
 */
using System;
using System.Globalization;
using System.Linq;
using BradeVio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does Unity's part: loads the splash scene, then reads one command a line from standard input,
    /// stepping frames of simulated time, until quit, Application.Quit or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Builders must be registered before the first LoadScene, since scenes are loaded by
            // the names given to them in Scenes.Add.
            Scenes.Add();
            Engine.LoadScene("Splash");

            string line;
            // HasQuit is tested before reading, so no further line is consumed once the game has
            // quit. The quit word is matched after trimming, and a null line at end of input also
            // ends the loop.
            while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Run(line);
            }
        }

        /// <summary>
        /// Runs one command; every command but wait and show hands its input over and steps one frame.
        /// </summary>
        public static void Run(string line)
        {
            // Runs of spaces collapse, so "click  StartButton" gives two words; a blank line
            // returns before any frame is stepped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;

            // GameObject.Find matches only active objects, so a panel that is switched off counts
            // as missing here.
            GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
            // Only click, set, hover, leave and a show with a name need a target; a missing one is
            // reported and no frame passes.
            if (target == null && (words[0] is "click" or "set" or "hover" or "leave" || words[0] == "show" && words.Length > 1))
            {
                Console.WriteLine("no active object " + words.ElementAtOrDefault(1));
                return;
            }

            switch (words[0])
            {
                case "wait":
                    // Seconds become a frame count: with a frame time of 0.02, "wait 0.5" steps 25
                    // frames. It returns without the single Step at the end of Run.
                    Engine.Step((int)MathF.Round(Number(words[1]) / Engine.FrameTime));
                    return;
                case "show":
                    // Without a name every root transform is printed; with one, only that object's
                    // subtree.
                    foreach (Transform root in target != null ? new[] { target.transform } : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                    {
                        Show(root, 0);
                    }
                    return;
                case "click":
                case "set":
                    Selectable control = target.GetComponent<Selectable>();
                    // A non-interactable control is reported and left untouched, with no frame
                    // stepped.
                    if (!control.interactable)
                    {
                        Console.WriteLine(words[1] + " is locked");
                        return;
                    }
                    Change(control, words.ElementAtOrDefault(2));
                    break;
                case "hover":
                    target.GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData(EventSystem.current));
                    break;
                case "leave":
                    target.GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData(EventSystem.current));
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "mouse":
                    Engine.MoveMouse(Number(words[1]), Number(words[2]));
                    break;
                case "press":
                    // Four words give the action a Vector2 value, as in "press Move 0 1"; fewer
                    // give null.
                    object value = words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : null;
                    // Action names are filled only by the Game scene's builder and are cleared on
                    // every scene load.
                    Scenes.Actions[words[1]](new InputAction.CallbackContext(true, value));
                    break;
                case "release":
                    Scenes.Actions[words[1]](new InputAction.CallbackContext(false, null));
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    return;
            }

            // The input given above takes effect within this single frame.
            Engine.Step();
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static void Change(Selectable control, string value)
        {
            // The extra word is read per control type: a float for a slider, true or false for a
            // toggle, an option index for a dropdown. A button ignores it, and other Selectable
            // types are left unchanged while a frame still passes.
            switch (control)
            {
                case Button button:
                    button.onClick.Invoke();
                    break;
                case Slider slider:
                    slider.value = Number(value);
                    break;
                case Toggle toggle:
                    toggle.isOn = bool.Parse(value);
                    break;
                case TMP_Dropdown dropdown:
                    dropdown.value = int.Parse(value);
                    break;
            }
        }

        /// <summary>
        /// One line for each active object: its name and what a player would see of it, then its children.
        /// </summary>
        private static void Show(Transform transform, int depth)
        {
            // An inactive object is skipped along with all its children, even those that are
            // active themselves.
            if (!transform.gameObject.activeSelf) return;

            // UI objects list position and turn only when the x offset or z angle is nonzero, so
            // anchoredPosition (0, -60) with no turn adds nothing. Other objects always list world
            // position and forward direction.
            string state = transform is RectTransform rect
                ? (rect.anchoredPosition.x != 0f || rect.localEulerAngles.z != 0f ? $" at {rect.anchoredPosition} turned {rect.localEulerAngles.z:0}" : "")
                : $" at {transform.position} facing {transform.forward}";
            // Component states are appended in the order GetComponents returns them.
            foreach (Component component in transform.gameObject.GetComponents<Component>())
            {
                state += component switch
                {
                    TMP_Text text => $" \"{text.text}\" {text.color}",
                    Image image => " " + image.color,
                    Slider slider => $" {slider.value:0.##} of {slider.maxValue}",
                    Toggle toggle => toggle.isOn ? " on" : " off",
                    TMP_Dropdown dropdown => " option " + dropdown.value,
                    Camera camera => $" field of view {camera.fieldOfView}",
                    Renderer renderer => " " + renderer.material.name,
                    Volume volume => " effects on: " + string.Join(", ", volume.profile.components.Where(c => c.active).Select(c => c.GetType().Name)),
                    ShipHealth health => " health " + health.GetHealth(),
                    _ => "",
                };
                // Checked apart from the switch, so a locked slider shows its value and then
                // "locked".
                if (component is Selectable { interactable: false }) state += " locked";
            }
            if (EventSystem.current.currentSelectedGameObject == transform.gameObject) state += " selected";

            // Indentation is two spaces per level of depth.
            Console.WriteLine(new string(' ', depth * 2) + transform.name + state);
            foreach (Transform child in transform)
            {
                Show(child, depth + 1);
            }
        }
    }
}
