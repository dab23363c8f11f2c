// Stand-in for Unity Standard Assets' CrossPlatformInput TouchPad, with the extra RemoveAxis/RestoreAxis
// this game's copy had: written for this project from the game's calls; not the plug-in's code. Driven
// by pointer events (screen positions) on the pad:
//   Absolute: unit direction from the press point, held while pressed;
//   Relative: offset in pixels from the press point, held while pressed;
//   Swipe:    movement in pixels since the previous drag event, for the frame after that event.
// Each axis is scaled by its sensitivity; release sets them to 0.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class TouchPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum AxisOption { Both, OnlyHorizontal, OnlyVertical }
        public enum ControlStyle { Absolute, Relative, Swipe }

        public AxisOption axesToUse = AxisOption.Both;
        public ControlStyle controlStyle = ControlStyle.Absolute;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";
        public float Xsensitivity = 1f;
        public float Ysensitivity = 1f;

        readonly ControlAxes axes = new ControlAxes();
        CrossPlatformInputManager.VirtualAxis horizontal, vertical;
        Vector2 pressPos, lastPos;
        bool pressed, swiped;

        void OnEnable()
        {
            if (axesToUse != AxisOption.OnlyVertical) horizontal = axes.Add(horizontalAxisName);
            if (axesToUse != AxisOption.OnlyHorizontal) vertical = axes.Add(verticalAxisName);
        }

        void OnDisable()
        {
            pressed = swiped = false;
            axes.Clear();
            horizontal = vertical = null;
        }

        public void OnPointerDown(PointerEventData data)
        {
            pressed = true;
            pressPos = lastPos = data.position;
            SetAxes(Vector2.zero);
        }

        public void OnDrag(PointerEventData data)
        {
            if (!pressed) return;
            Vector2 position = data.position, value;
            if (controlStyle == ControlStyle.Absolute) value = (position - pressPos).normalized;
            else if (controlStyle == ControlStyle.Relative) value = position - pressPos;
            else { value = position - lastPos; swiped = true; }
            lastPos = position;
            SetAxes(value);
        }

        public void OnPointerUp(PointerEventData data)
        {
            pressed = swiped = false;
            SetAxes(Vector2.zero);
        }

        // A swipe lasts one frame: the frame's scripts have read it by now.
        void LateUpdate()
        {
            if (!swiped) return;
            swiped = false;
            SetAxes(Vector2.zero);
        }

        // Takes this pad's axes out of the input manager until RestoreAxis.
        public void RemoveAxis() { axes.Remove(); }
        public void RestoreAxis() { axes.Restore(); }

        void SetAxes(Vector2 value)
        {
            if (horizontal != null) horizontal.Update(value.x * Xsensitivity);
            if (vertical != null) vertical.Update(value.y * Ysensitivity);
        }
    }
}
