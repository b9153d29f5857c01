// The console host's commands: a player's taps, keys and stick, frames of time, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Host
{
    const float FrameTime = 1f / 30f;
    static Vector2 stickPosition;

    /// <summary>
    /// Runs one command line and returns what it prints (empty when it prints nothing).
    /// </summary>
    public static string Run(string line)
    {
        string[] words = (line ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        try
        {
            switch (words[0])
            {
                case "call": return words.Length < 3 ? "usage: call OBJECT[#N] METHOD [ARG]" : Call(words[1], words[2], string.Join(" ", words.Skip(3)));
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1], true)); return Frame(string.Empty);
                case "keyup": Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1], true)); return Frame(string.Empty);
                case "touch": return Stick(EventTriggerType.PointerDown, words);
                case "drag": return Stick(EventTriggerType.Drag, words);
                case "release": return Stick(EventTriggerType.PointerUp, words);
                case "wait":
                    for (int i = (int)Math.Round(Number(words[1]) * 30); i > 0; i--)
                    {
                        Frame(string.Empty);
                    }
                    return string.Empty;
                case "show": return Show();
                case "quit": return string.Empty;
            }
            return "unknown command: " + words[0];
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    /// <summary>
    /// One frame; when it loaded a scene, one more, so the new scene has started before the next command.
    /// </summary>
    static string Frame(string output)
    {
        string scene = Engine.SceneName;
        Engine.Frame(FrameTime);
        if (Engine.SceneName != scene)
        {
            Engine.Frame(FrameTime);
        }
        return output;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A button tap: the public method of that name on a behaviour of the N-th active object of that name.
    /// </summary>
    static string Call(string target, string method, string arg)
    {
        string name = target;
        int index = 1;
        int hash = target.LastIndexOf('#');
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out index))
        {
            name = target.Substring(0, hash);
        }
        GameObject go = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).Skip(index - 1).FirstOrDefault();
        if (!go)
        {
            return "no active object " + target;
        }
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method))
            {
                ParameterInfo[] parameters = m.GetParameters();
                object value = null;
                if (parameters.Length != (arg.Length == 0 ? 0 : 1) || (arg.Length > 0 && !TryConvert(arg, parameters[0].ParameterType, out value)))
                {
                    continue;
                }
                object result = m.Invoke(behaviour, arg.Length == 0 ? new object[0] : new[] { value });
                return Frame(result == null ? string.Empty : result.ToString());
            }
        }
        return "no method " + method + (arg.Length > 0 ? "(" + arg + ")" : string.Empty) + " on " + target;
    }

    static bool TryConvert(string text, Type type, out object value)
    {
        value = null;
        try
        {
            value = type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// The on-screen stick: the entries of the active stick's EventTrigger get a pointer at (X, Y).
    /// </summary>
    static string Stick(EventTriggerType type, string[] words)
    {
        BaseJoystick stick = UnityEngine.Object.FindObjectOfType<BaseJoystick>();
        if (!stick)
        {
            return "no active stick";
        }
        if (type != EventTriggerType.PointerUp)
        {
            stickPosition = new Vector2(Number(words[1]), Number(words[2]));
        }
        PointerEventData data = new PointerEventData { position = stickPosition };
        foreach (EventTrigger.Entry entry in stick.GetComponent<EventTrigger>().triggers.Where(e => e.eventID == type).ToList())
        {
            entry.callback.Invoke(data);
        }
        return Frame(string.Empty);
    }

    /// <summary>
    /// One line each: scene, texts, bars, images, buttons, animator clips, fighters, coins and sound.
    /// </summary>
    static string Show()
    {
        StringBuilder text = new StringBuilder("scene " + Engine.SceneName);
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string name = go.name;
            Text label = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            Animator animator = go.GetComponent<Animator>();
            BasePlayerController fighter = go.GetComponent<BasePlayerController>();
            if (label)
            {
                text.Append("\ntext " + name + ": " + label.text.Replace("\n", " "));
            }
            if (image && (image.fillAmount < 1f || name.StartsWith("Health") || name.StartsWith("Rage")))
            {
                text.Append("\nbar " + name + " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            else if (button)
            {
                text.Append("\nbutton " + name + Look(image) + (button.interactable ? string.Empty : " locked"));
            }
            else if (image)
            {
                text.Append("\nimage " + name + Look(image));
            }
            if (animator && animator.lastClip != null)
            {
                text.Append("\nanim " + name + " " + animator.lastClip);
            }
            if (fighter)
            {
                Vector3 p = fighter.transform.position;
                text.Append(string.Format(CultureInfo.InvariantCulture, "\nfighter {0} x {1:0.0} y {2:0.0}", name, p.x, p.y));
            }
        }
        if (PlayerManager.instance)
        {
            text.Append("\ncoins " + PlayerManager.instance.data.coins);
        }
        if (SoundManager.instance)
        {
            CustomAudioSource music = UnityEngine.Object.FindObjectsOfType<CustomAudioSource>().FirstOrDefault(s => !s.isSoundSource);
            text.Append("\nsound " + (SoundManager.instance.isSound ? "on" : "off") + ", music " + (SoundManager.instance.isMusic ? "on" : "off")
                + (music ? (music.audioSource.isPlaying ? " (playing)" : " (stopped)") : string.Empty));
        }
        return text.ToString();
    }

    /// <summary>
    /// The sprite's name, and "dim" for a see-through or dark colour (a locked or greyed-out look).
    /// </summary>
    static string Look(Image image)
    {
        if (!image)
        {
            return string.Empty;
        }
        Color c = image.color;
        return (image.sprite != null ? " " + image.sprite.name : string.Empty) + (c.a < 1f || Mathf.Max(c.r, Mathf.Max(c.g, c.b)) < .6f ? " dim" : string.Empty);
    }
}
