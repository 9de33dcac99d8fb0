// Stand-in for FMOD Studio's C# API (not the real library): RESULT, EventInstance, Bus, VCA, STOP_MODE, PLAYBACK_STATE.
// No sound is made: each handle keys its state in a table, so copies of a handle share it.
using System;
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    public enum PLAYBACK_STATE
    {
        PLAYING,
        SUSTAINING,
        STOPPED,
        STARTING,
        STOPPING,
    }

    /// <summary>The state behind the handles; handle 0 (a default struct) is never valid.</summary>
    internal static class Handles
    {
        private static long next;
        private static readonly Dictionary<IntPtr, object> states = new Dictionary<IntPtr, object>();

        public static IntPtr Add(object state)
        {
            var handle = new IntPtr(System.Threading.Interlocked.Increment(ref next));
            lock (states) states[handle] = state;
            return handle;
        }

        public static T Get<T>(IntPtr handle) where T : class
        {
            lock (states) return states.TryGetValue(handle, out var state) ? state as T : null;
        }

        public static void Remove(IntPtr handle)
        {
            lock (states) states.Remove(handle);
        }
    }

    internal class EventState
    {
        public string path;
        public PLAYBACK_STATE playbackState = PLAYBACK_STATE.STOPPED;
        public bool paused;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public UnityEngine.Transform attachedTo;
    }

    public struct EventInstance
    {
        public IntPtr handle;

        internal EventInstance(IntPtr handle)
        {
            this.handle = handle;
        }

        private EventState State => Handles.Get<EventState>(handle);

        public RESULT start()
        {
            var state = State;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            // The state turns to PLAYING at once here, while FMOD first reports STARTING until its
            // next update.
            state.playbackState = PLAYBACK_STATE.PLAYING;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            var state = State;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            // The mode is ignored and the state goes straight to STOPPED, while in FMOD an
            // ALLOWFADEOUT stop passes through STOPPING first.
            state.playbackState = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        /// <summary>Frees the instance; its handle is no longer valid.</summary>
        public RESULT release()
        {
            if (State == null) return RESULT.ERR_INVALID_HANDLE;
            // The state is dropped at once, even while playing, while FMOD keeps a playing
            // instance until it has stopped.
            Handles.Remove(handle);
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            var s = State;
            state = s != null ? s.playbackState : PLAYBACK_STATE.STOPPED;
            return s != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setPaused(bool paused)
        {
            var state = State;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.paused = paused;
            return RESULT.OK;
        }

        public RESULT getPaused(out bool paused)
        {
            var state = State;
            paused = state != null && state.paused;
            return state != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setParameterByName(string name, float value)
        {
            var state = State;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            // Any name is accepted and stored here, and a name never set reads back as 0 with OK,
            // while FMOD gives an error for a parameter the event does not define.
            state.parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            var state = State;
            value = 0f;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.parameters.TryGetValue(name, out value);
            return RESULT.OK;
        }
    }

    internal class BusState
    {
        public string path;
        public bool paused;
    }

    public struct Bus
    {
        public IntPtr handle;

        internal Bus(IntPtr handle)
        {
            this.handle = handle;
        }

        private BusState State => Handles.Get<BusState>(handle);

        public RESULT setPaused(bool paused)
        {
            var state = State;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.paused = paused;
            return RESULT.OK;
        }

        public RESULT getPaused(out bool paused)
        {
            var state = State;
            paused = state != null && state.paused;
            return state != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }

    internal class VcaState
    {
        public string path;
        public float volume = 1f;
    }

    public struct VCA
    {
        public IntPtr handle;

        internal VCA(IntPtr handle)
        {
            this.handle = handle;
        }

        private VcaState State => Handles.Get<VcaState>(handle);

        public RESULT setVolume(float volume)
        {
            var state = State;
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.volume = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume)
        {
            var state = State;
            volume = state != null ? state.volume : 0f;
            return state != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }
}
