// Stand-in for the FMOD Studio audio engine's event API (no audio here: it keeps what was started and the parameter values set).
namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>
    /// A handle to one created event; copies share the same record. A default handle is invalid.
    /// </summary>
    public struct EventInstance
    {
        private readonly FMODUnity.RuntimeManager.InstanceRecord record;

        internal EventInstance(FMODUnity.RuntimeManager.InstanceRecord record)
        {
            this.record = record;
        }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            if (record == null)
            {
                instance = default(ParameterInstance);
                return RESULT.ERR_INVALID_HANDLE;
            }
            instance = new ParameterInstance(record, name);
            return RESULT.OK;
        }

        public RESULT start()
        {
            if (record == null)
                return RESULT.ERR_INVALID_HANDLE;
            record.started = true;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (record == null)
                return RESULT.ERR_INVALID_HANDLE;
            record.stopped = true;
            record.stopMode = mode;
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (record == null)
                return RESULT.ERR_INVALID_HANDLE;
            record.released = true;
            return RESULT.OK;
        }
    }

    /// <summary>
    /// A handle to one named parameter of an event; values land in the event's record.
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

        public RESULT setValue(float value)
        {
            if (record == null)
                return RESULT.ERR_INVALID_HANDLE;
            record.parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getValue(out float value)
        {
            value = 0f;
            if (record == null)
                return RESULT.ERR_INVALID_HANDLE;
            record.parameters.TryGetValue(name, out value);
            return RESULT.OK;
        }
    }
}
