// Stand-in for Unity Standard Assets' CrossPlatformInput AxisTouchButton: written for this project
// from the game's calls; not the plug-in's code. While enabled it provides the virtual axis axisName
// (sharing it if another control registered it first); pressing sets the axis to axisValue, releasing
// sets it back to 0. Disabling it drops the axis it registered.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class AxisTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string axisName = "Horizontal";
        public float axisValue = 1f;

        CrossPlatformInputManager.VirtualAxis axis;
        bool ownsAxis;

        void OnEnable()
        {
            axis = CrossPlatformInputManager.VirtualAxisReference(axisName);
            ownsAxis = axis == null;
            if (ownsAxis)
            {
                axis = new CrossPlatformInputManager.VirtualAxis(axisName);
                CrossPlatformInputManager.RegisterVirtualAxis(axis);
            }
        }

        void OnDisable()
        {
            axis.Update(0f);
            if (ownsAxis) axis.Remove();
            axis = null;
        }

        public void OnPointerDown(PointerEventData data) { if (axis != null) axis.Update(axisValue); }
        public void OnPointerUp(PointerEventData data) { if (axis != null) axis.Update(0f); }
    }
}
