// Stand-in for FMOD for Unity (the audio device): nothing is heard. RuntimeManager records the
// path of each one-shot played and the paths of the event instances that are playing.
using System.Collections.Generic;

namespace FMODUnity
{
    [System.Serializable]
    public struct EventReference
    {
        public string Path;
    }

    public static class RuntimeManager
    {
        public static readonly List<string> played = new List<string>();
        public static readonly List<string> playing = new List<string>();

        public static void PlayOneShot(EventReference eventReference) => played.Add(eventReference.Path);

        public static FMOD.Studio.EventInstance CreateInstance(EventReference eventReference) =>
            new FMOD.Studio.EventInstance(eventReference.Path);
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public struct EventInstance
    {
        private readonly string path;

        internal EventInstance(string path) => this.path = path;

        public void start() => FMODUnity.RuntimeManager.playing.Add(path);
        public void stop(STOP_MODE mode) => FMODUnity.RuntimeManager.playing.Remove(path);
    }
}
