// Stand-in for Unity's API (not Unity): Animator with clips whose AnimationEvents call the object's methods by name.
// No curves are played; a clip is a name, a length and its events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return clipEvents.OrderBy(e => e.time).ToArray(); } }
        public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>
    /// SetTrigger plays the clip of the trigger's name, if there is one, in place of the one playing; while a clip plays
    /// the state is its name, else "Empty". A disabled Animator, or timeScale 0, holds its clip; an inactive one drops it.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float clipTime;
        int nextEvent, playCount;

        public string lastClip { get; private set; }

        public void SetTrigger(string name)
        {
            AnimationClip clip = clips.Find(c => c.name == name);
            if (clip == null || !gameObject.activeInHierarchy) return;
            current = clip;
            clipTime = 0f;
            nextEvent = 0;
            playCount++;
            lastClip = name;
        }

        // A trigger starts its clip at once and no clip reads a bool, so these keep nothing.
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(current != null ? current.name : "Empty");
        }

        internal void Step(float deltaTime)
        {
            if (!gameObject.activeInHierarchy)
            {
                current = null;
                return;
            }
            if (current == null || !enabled || deltaTime <= 0f) return;
            int play = playCount;
            clipTime += deltaTime;
            AnimationEvent[] events = current.events;
            while (play == playCount && nextEvent < events.Length && events[nextEvent].time <= clipTime && this && gameObject.activeInHierarchy)
            {
                Engine.SendMessage(gameObject, events[nextEvent++].functionName);
            }
            if (play == playCount && current != null && clipTime >= current.length) current = null;
        }
    }
}
