// Typed commands: the clicks, drags, keys and waits of a player, and `show` to read the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// The first word picks the action; most actions then advance one frame with Engine.Step, while
    /// wait, show and unknown words return before that step.
    /// </summary>
    public static void Run(string line)
    {
        // A count of 4 keeps the rest of the line whole in words[3]: "click Shop Buy big pack"
        // gives click, Shop, Buy and "big pack". A blank line has no words[0], which is why
        // Program skips blank lines before calling.
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "slide":
                Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "type":
                // The line is split again with a count of 3 so the typed text keeps its spaces:
                // "type PlayerName Ann Lee" sets the text to "Ann Lee".
                Find(words[1]).GetComponent<Text>().text = line.Trim().Split(' ', 3)[2];
                break;
            case "key":
                // The key is down for exactly one Engine.Step and then up, while hold and release
                // span several commands.
                Input.SetKey(Key(words[1]), true);
                Engine.Step();
                Input.SetKey(Key(words[1]), false);
                break;
            case "hold":
                Input.SetKey(Key(words[1]), true);
                break;
            case "release":
                Input.SetKey(Key(words[1]), false);
                break;
            case "ad":
                // Any second word other than cross raises the interstitial impression event.
                if (words[1] == "cross")
                {
                    AMEvents.Ad.RaiseCrossClicked();
                }
                else
                {
                    AMEvents.Ad.Interstitial.RaiseVideoImpression();
                }
                break;
            case "wait":
                // Invariant parsing reads "0.5" the same under any locale, and returning here
                // skips the single step below.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // The test below combines two checks. `is not null` tests the C# reference. `!first` uses
        // Unity's overloaded bool, which is false once the object is destroyed. Together they
        // detect that the step removed the object that was first before it. An empty object list
        // gives null and no extra step.
        GameObject first = Engine.Objects.FirstOrDefault();
        Engine.Step();
        // A scene loaded at the end of that frame is drawn once before the player can click it.
        if (first is not null && !first)
        {
            Engine.Step();
        }
    }

    static KeyCode Key(string name)
    {
        // Parsing ignores case, so "space" and "Space" both give KeyCode.Space; an unknown name
        // throws, and Program prints the message.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static GameObject Find(string name)
    {
        // Only active objects count, and the first in Engine.Objects order wins when names repeat.
        GameObject found = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        if (found == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return found;
    }

    // A button's click calls a public method of a component, or of the object itself (SetActive).
    static void Click(string objectName, string method, string arg)
    {
        GameObject target = Find(objectName);
        // Components are tried in GetComponents order, then the GameObject itself. The first
        // receiver with a public method of that name is invoked, taking no parameter, or one
        // parameter when an argument is given.
        foreach (object receiver in target.GetComponents<MonoBehaviour>().Append<object>(target))
        {
            MethodInfo info = receiver.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (info != null)
            {
                object[] args = null;
                if (arg != null)
                {
                    // The text is converted to the parameter's type, so "2" reaches an int
                    // parameter as 2. An exception inside the invoked method arrives wrapped,
                    // which is why Program prints InnerException.
                    args = new[] { Convert.ChangeType(arg, info.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                }
                info.Invoke(receiver, args);
                return;
            }
        }
        throw new ArgumentException(objectName + " has no method " + method);
    }

    static void Slide(string objectName, float value)
    {
        GameObject target = Find(objectName);
        // A UISlider is moved through Drag; otherwise the UI Slider's value is set directly.
        UISlider slider = target.GetComponent<UISlider>();
        if (slider != null)
        {
            slider.Drag(value);
        }
        else
        {
            target.GetComponent<Slider>().value = value;
        }
    }

    /// <summary>
    /// Prints the scene name and the time, then one line per active object with every readable
    /// trait that object has.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("scene " + Engine.SceneName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string text = "  " + o.name;
            Text label = o.GetComponent<Text>();
            UILabel uiLabel = o.GetComponent<UILabel>();
            UISlider uiSlider = o.GetComponent<UISlider>();
            Slider slider = o.GetComponent<Slider>();
            // The casts give the ?? chain one type, so the picture is the first of Image, UISprite
            // and UITexture present.
            Behaviour picture = (Behaviour)o.GetComponent<Image>() ?? (Behaviour)o.GetComponent<UISprite>() ?? o.GetComponent<UITexture>();
            if (label != null)
            {
                text += " \"" + label.text.Replace("\n", " ") + "\"";
            }
            if (uiLabel != null)
            {
                text += " \"" + uiLabel.text.Replace("\n", " ") + "\"";
            }
            if (uiSlider != null)
            {
                text += " value " + uiSlider.value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            if (slider != null)
            {
                text += " value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            if (picture != null)
            {
                text += picture.enabled ? " [shown]" : " [hidden]";
            }
            UIWidget widget = o.GetComponent<UIWidget>();
            if (widget != null && widget.alpha == 0)
            {
                text += " [transparent]";
            }
            TrainController car = o.GetComponent<TrainController>();
            if (car != null)
            {
                // The speed shown is speed times koefSpeed to one decimal: 0.5 and 80 print "40.0
                // km/h".
                text += " " + (car.speed * car.koefSpeed).ToString("0.0", CultureInfo.InvariantCulture) + " km/h at " + o.transform.position;
            }
            Doors door = o.GetComponent<Doors>();
            if (door != null)
            {
                text += door.open ? " open" : " shut";
            }
            Renderer renderer = o.GetComponent<Renderer>();
            if (renderer != null && renderer.sharedMaterial.GetTexture("_MainTex") != null)
            {
                text += " texture " + renderer.sharedMaterial.GetTexture("_MainTex").name;
            }
            AudioSource source = o.GetComponent<AudioSource>();
            if (source != null && source.lastClip != null)
            {
                text += " last sound " + source.lastClip.name;
            }
            Console.WriteLine(text);
        }
    }
}
