// Stand-in for Unity Standard Assets' CrossPlatformInput Joystick, with the extra members this game's
// copy had (StartDrag, UpdatePosition, ArtificialDrag, ADragEnd, RemoveAxis, RestoreAxis): written for
// this project from the game's calls; not the plug-in's code. Pointer events (screen positions) move the
// knob away from its rest position, clamped to MovementRange per axis; the axes read offset / range.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum AxisOption { Both, OnlyHorizontal, OnlyVertical }

        public int MovementRange = 100;
        public AxisOption axesToUse = AxisOption.Both;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";

        readonly ControlAxes axes = new ControlAxes();
        CrossPlatformInputManager.VirtualAxis horizontal, vertical;
        Vector3 startPos;

        bool UseX { get { return axesToUse != AxisOption.OnlyVertical; } }
        bool UseY { get { return axesToUse != AxisOption.OnlyHorizontal; } }

        void OnEnable()
        {
            startPos = transform.position;
            if (UseX) horizontal = axes.Add(horizontalAxisName);
            if (UseY) vertical = axes.Add(verticalAxisName);
        }

        void OnDisable()
        {
            transform.position = startPos;
            axes.Clear();
            horizontal = vertical = null;
        }

        public void OnPointerDown(PointerEventData data) { StartDrag(); }
        public void OnDrag(PointerEventData data) { MoveTo(data.position); }
        public void OnPointerUp(PointerEventData data) { Rest(); }

        // A new press: the knob starts at its rest position with the axes at 0.
        public void StartDrag() { Rest(); }

        // Moves the rest position (the point drags are measured from) without moving the knob.
        public void UpdatePosition(Vector2 position) { startPos = new Vector3(position.x, position.y, startPos.z); }

        // A drag to this screen position, as if raised by the event system.
        public void ArtificialDrag(Vector2 position) { MoveTo(position); }

        // Ends the drag: the knob goes back to this rest position and the axes to 0.
        public void ADragEnd(Vector2 restPosition) { UpdatePosition(restPosition); Rest(); }

        // Takes this joystick's axes out of the input manager until RestoreAxis; the knob still moves.
        public void RemoveAxis() { axes.Remove(); }
        public void RestoreAxis() { axes.Restore(); }

        void MoveTo(Vector2 position)
        {
            Vector3 offset = Vector3.zero;
            if (UseX) offset.x = Mathf.Clamp(position.x - startPos.x, -MovementRange, MovementRange);
            if (UseY) offset.y = Mathf.Clamp(position.y - startPos.y, -MovementRange, MovementRange);
            transform.position = startPos + offset;
            float range = MovementRange > 0 ? MovementRange : 1f;
            SetAxes(offset.x / range, offset.y / range);
        }

        void Rest()
        {
            transform.position = startPos;
            SetAxes(0f, 0f);
        }

        void SetAxes(float x, float y)
        {
            if (horizontal != null) horizontal.Update(x);
            if (vertical != null) vertical.Update(y);
        }
    }
}
