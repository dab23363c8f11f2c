/*
 * Feeds touch and axis input into a built match and checks how the hero and camera respond. Stick
 * builds a floating joystick tied to one side of the screen. Touches sends one frame of fingers,
 * each at height 200 with an id taken from its place in the list; an empty call means no finger is
 * down. The tests cover movement from drags, axes returning to zero when a finger lifts, aim
 * turning with and without shoot help, and two sticks used by two fingers.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class InputTests : Match
{
    // A floating joystick as the match's canvas holds it: an area that jumps to the touch, its
    // screen-side limit and the knob that sets the axes.
    static void Stick(string name, MousePositionLimit.SideChoice side, string horizontal, string vertical)
    {
        var area = Make(name);
        // Left sticks sit at x 150 and right ones at x 1100; the tests touch x 200 and 280 for the
        // left stick and x 1000 for the right.
        area.AddComponent<RectTransform>().anchoredPosition = side == MousePositionLimit.SideChoice.Left ? new Vector2(150, 150) : new Vector2(1100, 150);
        var limit = area.AddComponent<MousePositionLimit>();
        limit.Side = side;
        Set(limit, "IsMobileI", true);
        var knob = Make(name + "Knob", area.transform).AddComponent<Joystick>();
        knob.horizontalAxisName = horizontal;
        knob.verticalAxisName = vertical;
        var floating = area.AddComponent<ChangeJoystickPosition>();
        floating.ScreenLimit = limit;
        floating.joystick = knob;
    }

    static void Touches(params (float x, TouchPhase phase)[] touches)
    {
        var list = new Touch[touches.Length];
        for (int i = 0; i < touches.Length; i++) list[i] = new Touch { fingerId = i, position = new Vector2(touches[i].x, 200), phase = touches[i].phase };
        Host.SetTouches(list);
        Host.Frame();
    }

    [Fact]
    public void J21_joystick_drag_and_then_axis_keys_move_the_hero_and_the_camera_follows()
    {
        BuildMatch(true, () => Stick("MoveStick", MousePositionLimit.SideChoice.Left, "Horizontal", "Vertical"));
        Host.Frame();
        Vector3 start = Hero.transform.position;
        // An 80-pixel drag to the right, from x 200 to 280, must move the hero along +x only, turn
        // it to face +x, and keep the camera's x on the hero's to three decimals.
        Touches((200, TouchPhase.Began));
        Touches((280, TouchPhase.Moved));
        Host.RunSeconds(1f);
        Vector3 moved = Hero.transform.position - start;
        Assert.True(moved.x > 1f && Mathf.Abs(moved.z) < 0.1f, moved.ToString());
        Assert.True(Hero.transform.forward.x > 0.9f);
        Assert.Equal(Hero.transform.position.x, Camera.main.transform.position.x, 3);

        Touches((280, TouchPhase.Ended));
        // After Ended and then no finger, the Horizontal axis must be back at 0.
        Touches();
        Host.RunSeconds(0.5f);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        Touches((200, TouchPhase.Began));
        Touches((280, TouchPhase.Moved));
        Touches();   // the finger lifts unseen, as when the app loses focus
        Host.RunSeconds(0.5f);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));

        // With MobileInput off, the Vertical axis alone must move the hero along +z.
        GM.MobileInput = false;
        start = Hero.transform.position;
        Host.SetAxis("Vertical", 1f);
        Host.RunSeconds(1f);
        moved = Hero.transform.position - start;
        Assert.True(moved.z > 1f && Mathf.Abs(moved.x) < 0.1f, moved.ToString());
    }
    [Fact]
    public void Aim_stick_turns_a_hero_with_shoot_help_when_no_enemy_is_near()
    {
        BuildMatch(true, () => Hero.gameObject.AddComponent<PlayerShootHelp>());
        Host.Frame();
        // Mouse X is the axis the aim stick drives, so setting it directly stands for aiming
        // right.
        Host.SetAxis("Mouse X", 1f);
        Host.RunSeconds(1f);
        Assert.True(Hero.transform.forward.x > 0.9f, Hero.transform.forward.ToString());
    }
    [Fact]
    public void Aim_stick_near_an_enemy_lets_shoot_help_turn_the_hero_onto_it()
    {
        BuildMatch(true, () =>
        {
            var help = Hero.gameObject.AddComponent<PlayerShootHelp>();
            (help.EnemyRange, help.enemyTags, help.MinDifferenceToHelp) = (15, new[] { "Enemy" }, 10);   // as the scene sets them
            var enemy = Make("Enemy");
            enemy.tag = "Enemy";
            // The enemy lies at x 10, z 1, inside EnemyRange 15; the expected heading leaves out
            // its height of 1.
            enemy.transform.position = new Vector3(10, 1, 1);
            enemy.AddComponent<CapsuleCollider>();
        });
        Host.Frame();
        Host.SetAxis("Mouse X", 1f);
        Host.RunSeconds(1f);
        Assert.True(Vector3.Angle(Hero.transform.forward, new Vector3(10, 0, 1)) < 1f, Hero.transform.forward.ToString());
    }
    [Fact]
    public void Move_stick_takes_a_new_touch_after_a_drag_made_beside_the_aim_stick()
    {
        BuildMatch(true, () =>
        {
            Stick("AimStick", MousePositionLimit.SideChoice.Right, "Mouse X", "Mouse Y");
            Stick("MoveStick", MousePositionLimit.SideChoice.Left, "Horizontal", "Vertical");
        });
        Host.Frame();
        // The aim finger (id 0, at x 1000) stays down while a second finger taps the move side and
        // lifts; then all fingers go.
        Touches((1000, TouchPhase.Began));
        Touches((1000, TouchPhase.Stationary), (200, TouchPhase.Began));
        Touches((1000, TouchPhase.Stationary), (200, TouchPhase.Ended));
        Touches((1000, TouchPhase.Ended));
        Touches();

        Vector3 start = Hero.transform.position;
        // A fresh drag on the move stick must still move the hero more than 0.5 along x within
        // half a second.
        Touches((200, TouchPhase.Began));
        Touches((280, TouchPhase.Moved));
        Host.RunSeconds(0.5f);
        Assert.True(Hero.transform.position.x - start.x > 0.5f);
    }
}
