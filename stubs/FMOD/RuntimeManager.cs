// Stand-in for FMOD for Unity (not the real package): RuntimeManager and the [EventRef] attribute.
// Instances are created from event paths, buses and VCAs are kept by path; no sound is made.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>Marks a string field as an FMOD event path.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        private static readonly Dictionary<string, Bus> buses = new Dictionary<string, Bus>();
        private static readonly Dictionary<string, VCA> vcas = new Dictionary<string, VCA>();

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(Handles.Add(new EventState { path = path }));
        }

        /// <summary>Plays an event once at a position: it is started and released at once, so nothing
        /// of it is kept.</summary>
        public static void PlayOneShot(string path, Vector3 position)
        {
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody2D rigidBody2D = null)
        {
            var state = Handles.Get<EventState>(instance.handle);
            if (state != null) state.attachedTo = transform;
        }

        public static Bus GetBus(string path)
        {
            lock (buses)
            {
                if (!buses.TryGetValue(path, out var bus))
                {
                    bus = new Bus(Handles.Add(new BusState { path = path }));
                    buses[path] = bus;
                }
                return bus;
            }
        }

        public static VCA GetVCA(string path)
        {
            lock (vcas)
            {
                if (!vcas.TryGetValue(path, out var vca))
                {
                    vca = new VCA(Handles.Add(new VcaState { path = path }));
                    vcas[path] = vca;
                }
                return vca;
            }
        }
    }
}
