// Stand-in for the FMOD Studio audio engine's event API (no audio here: it keeps what was started and the parameter values set).
namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT
    }

    /// <summary>
    /// A handle to one created event; copies share the same record. Stopping or releasing a default
    /// handle (no event yet) does nothing, as FMOD answers an invalid handle with an error code.
    /// </summary>
    public struct EventInstance
    {
        private readonly FMODUnity.RuntimeManager.InstanceRecord record;

        internal EventInstance(FMODUnity.RuntimeManager.InstanceRecord record)
        {
            this.record = record;
        }

        public void getParameter(string name, out ParameterInstance instance)
        {
            instance = new ParameterInstance(record, name);
        }

        public void start()
        {
            record.started = true;
        }

        public void stop(STOP_MODE mode)
        {
            if (record != null)
                record.stopped = true;
        }

        public void release()
        {
            if (record != null)
                record.released = true;
        }
    }

    /// <summary>
    /// A handle to one named parameter of an event; values land in the event's record. A default
    /// handle (no event yet) does nothing.
    /// </summary>
    public struct ParameterInstance
    {
        private readonly FMODUnity.RuntimeManager.InstanceRecord record;
        private readonly string name;

        internal ParameterInstance(FMODUnity.RuntimeManager.InstanceRecord record, string name)
        {
            this.record = record;
            this.name = name;
        }

        public void setValue(float value)
        {
            if (record != null)
                record.parameters[name] = value;
        }
    }
}
