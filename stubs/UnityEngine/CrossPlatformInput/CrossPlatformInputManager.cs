// Stand-in for Unity Standard Assets' CrossPlatformInput (CrossPlatformInputManager and its virtual
// axes): written for this project from the game's calls; not the plug-in's code. On-screen controls
// register named virtual axes here; GetAxis reads a registered axis and falls back to
// UnityEngine.Input.GetAxis for names nobody has registered.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        // A name already taken keeps its first axis; the newcomer stays unregistered.
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                Debug.LogWarning("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name) { if (name != null) axes.Remove(name); }
        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return name != null && axes.TryGetValue(name, out axis) ? axis : null;
        }

        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.GetValue : Input.GetAxis(name);
        }

        // Test hook: forgets every registered axis (Host.Reset drops objects without OnDisable).
        public static void Reset() { axes.Clear(); }

        internal static bool IsRegistered(VirtualAxis axis)
        {
            VirtualAxis current;
            return axes.TryGetValue(axis.name, out current) && current == axis;
        }

        public class VirtualAxis
        {
            float value;
            public string name { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { this.value = value; }
            public float GetValue { get { return value; } }
            // Unregisters the name only while this very axis is the one registered under it.
            public void Remove() { if (IsRegistered(this)) axes.Remove(name); }
        }
    }

    // The axes one on-screen control owns, shared by Joystick and TouchPad. RemoveAxis takes them out of
    // the registry until RestoreAxis, even across disable/enable, so two controls can hand the same axis
    // names back and forth (MobileShoot moves "Mouse X"/"Mouse Y" between its Joystick and a TouchPad).
    internal sealed class ControlAxes
    {
        readonly List<CrossPlatformInputManager.VirtualAxis> axes = new List<CrossPlatformInputManager.VirtualAxis>();
        bool removed;

        public CrossPlatformInputManager.VirtualAxis Add(string name)
        {
            var axis = new CrossPlatformInputManager.VirtualAxis(name);
            axes.Add(axis);
            if (!removed) CrossPlatformInputManager.RegisterVirtualAxis(axis);
            return axis;
        }

        public void Clear()
        {
            foreach (var axis in axes) { axis.Update(0f); axis.Remove(); }
            axes.Clear();
        }

        public void Remove()
        {
            removed = true;
            foreach (var axis in axes) axis.Remove();
        }

        // Takes the names back, replacing whatever axis holds them now.
        public void Restore()
        {
            removed = false;
            foreach (var axis in axes)
            {
                if (CrossPlatformInputManager.IsRegistered(axis)) continue;
                CrossPlatformInputManager.UnRegisterVirtualAxis(axis.name);
                CrossPlatformInputManager.RegisterVirtualAxis(axis);
            }
        }
    }
}
