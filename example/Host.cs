// The console host's commands: a player's taps, keys and stick, frames of time, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Host
{
    static Vector2 pointer;

    /// <summary>
    /// The game's start: the scenes registered, then MainMenu loaded and started.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Frame(string.Empty);
    }

    /// <summary>
    /// Runs one command line and returns what it prints (empty when it prints nothing).
    /// </summary>
    public static string Run(string line)
    {
        string[] w = (line ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? string.Empty : w[0])
            {
                case "": case "quit": return string.Empty;
                case "call": return w.Length < 3 ? "usage: call OBJECT[#N] METHOD [ARG]" : Call(w[1], w[2], string.Join(" ", w.Skip(3)));
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1], true)); return Frame(string.Empty);
                case "keyup": Engine.ReleaseKey(Enum.Parse<KeyCode>(w[1], true)); return Frame(string.Empty);
                case "touch": return Stick(EventTriggerType.PointerDown, w);
                case "drag": return Stick(EventTriggerType.Drag, w);
                case "release": return Stick(EventTriggerType.PointerUp, w);
                case "show": return Show();
                case "wait":
                    for (int i = (int)Math.Round(Number(w[1]) * 30); i > 0; i--)
                    {
                        Frame(string.Empty);
                    }
                    return string.Empty;
            }
            return "unknown command: " + w[0];
        }
        catch (Exception e)
        {
            e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    /// <summary>
    /// One frame of 1/30 s; when it loaded a scene, one more, so the new scene has started before the next command.
    /// </summary>
    static string Frame(string output)
    {
        int loads = Engine.SceneLoads;
        Engine.Frame(1f / 30f);
        if (Engine.SceneLoads != loads)
        {
            Engine.Frame(1f / 30f);
        }
        return output;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string F(float value, string format) => value.ToString(format, CultureInfo.InvariantCulture);

    /// <summary>
    /// A button tap: the public method of that name on a behaviour of the N-th active object of that name.
    /// </summary>
    static string Call(string target, string method, string arg)
    {
        int hash = target.LastIndexOf('#'), index = 1;
        string name = hash > 0 && int.TryParse(target.Substring(hash + 1), out index) ? target.Substring(0, hash) : target;
        GameObject go = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).Skip(index - 1).FirstOrDefault();
        if (!go)
        {
            return "no active object " + target;
        }
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in behaviour.GetType().GetMethods().Where(m => m.Name == method && m.GetParameters().Length == (arg.Length == 0 ? 0 : 1)))
            {
                ParameterInfo[] p = m.GetParameters();
                object[] args;
                try
                {
                    args = p.Length == 0 ? new object[0] : new[] { p[0].ParameterType.IsEnum ? Enum.Parse(p[0].ParameterType, arg, true) : Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) };
                }
                catch (Exception)
                {
                    continue;
                }
                object result = m.Invoke(behaviour, args);
                return Frame(result == null ? string.Empty : result.ToString());
            }
        }
        return "no method " + method + (arg.Length > 0 ? "(" + arg + ")" : string.Empty) + " on " + target;
    }

    /// <summary>
    /// The on-screen stick: the entries of the active stick's EventTrigger get a pointer at (X, Y).
    /// </summary>
    static string Stick(EventTriggerType type, string[] w)
    {
        BaseJoystick stick = UnityEngine.Object.FindObjectOfType<BaseJoystick>();
        if (!stick)
        {
            return "no active stick";
        }
        if (type != EventTriggerType.PointerUp)
        {
            pointer = new Vector2(Number(w[1]), Number(w[2]));
        }
        foreach (EventTrigger.Entry entry in stick.GetComponent<EventTrigger>().triggers.Where(e => e.eventID == type).ToList())
        {
            entry.callback.Invoke(new PointerEventData { position = pointer });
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
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            Animator animator = go.GetComponent<Animator>();
            BasePlayerController fighter = go.GetComponent<BasePlayerController>();
            if (go.GetComponent<Text>())
            {
                text.Append("\ntext " + name + ": " + go.GetComponent<Text>().text.Replace("\n", " "));
            }
            if (image && (image.fillAmount < 1f || name.StartsWith("Health") || name.StartsWith("Rage")))
            {
                text.Append("\nbar " + name + " " + F(image.fillAmount, "0.00"));
            }
            else if (image || button)
            {
                text.Append((button ? "\nbutton " : "\nimage ") + name + Look(image) + (button && !button.interactable ? " locked" : string.Empty));
            }
            if (animator && animator.lastClip != null)
            {
                text.Append("\nanim " + name + " " + animator.lastClip);
            }
            if (fighter)
            {
                text.Append("\nfighter " + name + " x " + F(go.transform.position.x, "0.0") + " y " + F(go.transform.position.y, "0.0"));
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
