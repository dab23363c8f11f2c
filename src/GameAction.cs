/*
 * Entry point, through the static GAction, for two kinds of action text. SetAction forwards to the
 * ShowAction component, and SetDynamicAction spawns a DynamicText under Parent and pushes it with
 * a physics force.
 */
using UnityEngine;

public class GameAction : MonoBehaviour {

    public static GameAction GAction;

    public ShowAction SAction;

    [Space(10)]
    public Transform Parent;

    public DynamicText DynamicObject;

    public float SmoothAlpha = 0.01f;

    public Vector2[] Forces;

    bool SA;
    float duration;

    void Awake()
    {
        GAction = this;
    }

    public void SetAction(string ActionMessage, float ActionDuration, Color ActionColor)
    {
        SAction.SetAction(ActionMessage, ActionDuration, ActionColor);
    }

    public void SetDynamicAction(Vector2 Position, string actionMessage, float ActionDuration, Color ActionColor, Vector2 ActionForce)
    {
        DynamicText DyT = Instantiate(DynamicObject , Position , Quaternion.identity) as DynamicText;
        DyT.transform.SetParent(Parent, false);
        DyT.Text.text = actionMessage;
        DyT.Text.color = ActionColor;
        DyT.color = ActionColor;
        // Must be set before the DynamicText's first Update, which starts its fade-out timer from
        // this value.
        DyT.Duration = ActionDuration;
        DyT.Show();
        DyT.rigidbody.AddForce(ActionForce);
    }
}
