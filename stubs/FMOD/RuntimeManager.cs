// Stand-in for FMOD's Unity integration (FMODUnity.RuntimeManager): plays nothing, records one-shots and created instances.
using System.Collections.Generic;
using FMOD.Studio;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        /// <summary>
        /// What happened to one created event instance.
        /// </summary>
        public class InstanceRecord
        {
            public string path;
            public bool started;
            public bool stopped;
            public bool released;
            public Dictionary<string, float> parameters = new Dictionary<string, float>();
        }

        public static List<string> PlayedOneShots = new List<string>();
        public static List<InstanceRecord> Instances = new List<InstanceRecord>();

        public static void PlayOneShot(string path)
        {
            PlayedOneShots.Add(path);
        }

        public static EventInstance CreateInstance(string path)
        {
            var record = new InstanceRecord { path = path };
            Instances.Add(record);
            return new EventInstance(record);
        }
    }
}
