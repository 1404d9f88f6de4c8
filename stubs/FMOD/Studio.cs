// Stand-in for FMOD Studio and its Unity integration. The banks can't be had, so each event is a
// blank placeholder: it plays until stopped, and setting a parameter sends it to its end, so it
// stops by itself 1 s of game time later. Starting and stopping an event shows in the output.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOW_FADEOUT, IMMEDIATE }

    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }

    /// <summary>A handle: copies refer to the same event.</summary>
    public struct EventInstance
    {
        internal Event ev;

        public bool isValid() => ev != null && !ev.released;
        public void start() => ev.Start();
        public void stop(STOP_MODE mode) => ev.Stop("stopped");
        public void release() => ev.released = true;
        public void setParameterByName(string name, float value) => ev.endsAt ??= Engine.time + 1;

        public void getPlaybackState(out PLAYBACK_STATE state)
        {
            state = ev.Playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
        }
    }

    internal class Event
    {
        internal string path;
        internal bool playing, released;
        internal double? endsAt;

        internal void Start()
        {
            playing = true;
            endsAt = null;
            UnityEngine.Debug.Log("FMOD: " + path + " started");
        }

        internal void Stop(string how)
        {
            if (!playing) return;
            playing = false;
            UnityEngine.Debug.Log("FMOD: " + path + " " + how);
        }

        internal bool Playing
        {
            get
            {
                if (endsAt <= Engine.time + 1e-6) Stop("ended");
                return playing;
            }
        }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        internal static readonly List<FMOD.Studio.Event> events = new List<FMOD.Studio.Event>();

        public static FMOD.Studio.EventInstance CreateInstance(string path)
        {
            var ev = new FMOD.Studio.Event { path = path };
            events.Add(ev);
            return new FMOD.Studio.EventInstance { ev = ev };
        }

        public static void PlayOneShot(string path) => UnityEngine.Debug.Log("FMOD: " + path + " played once");

        /// <summary>The events playing now, for the host.</summary>
        public static IEnumerable<string> Playing => events.Where(e => e.Playing).Select(e => e.path).ToList();
    }
}
