/*
 * Builds one scene with a floor, a game manager, a player that carries controls, an animator and a
 * CinematicPlayer, and a three-point cinematic path. It then drives the player into the trigger
 * and checks the cinematic in order: the controls switch off and walking starts, the player sits
 * exactly at the bench, and control comes back near the end point and stays on.
 */
using UnityEngine;
using Xunit;

// J20: a cinematic path as CinematicPoints' editor generates it (points under a parent, a trigger box
// and a CinematicTrigger on the first point, the last point flagged as the end).
public class CinematicTests : World
{
    static CPoint Point(string name, Transform parent, Vector3 position, CPoint.CPointType type)
    {
        var point = Make(name, parent).AddComponent<CPoint>();
        point.transform.position = position;
        point.Type = type;
        return point;
    }

    [Fact]
    public void J20_player_entering_the_trigger_is_led_point_to_point_with_its_controls_off()
    {
        Animator anim = null;
        PlayerIsometric controls = null;
        Transform bench = null;
        Host.Build(() =>
        {
            var floor = Make("Floor");
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.transform.localScale = new Vector3(50, 1, 50);
            floor.AddComponent<BoxCollider>();
            Make("GameManager").AddComponent<GameManagerIsometric>();

            var hero = Make("Player");
            hero.transform.position = new Vector3(0, 1, -4);
            hero.AddComponent<CapsuleCollider>();
            controls = hero.AddComponent<PlayerIsometric>();
            anim = hero.AddComponent<Animator>();
            var cinematicPlayer = hero.AddComponent<CinematicPlayer>();
            cinematicPlayer.Anim = anim;
            cinematicPlayer.PlayerComponents = new Behaviour[] { controls };

            var path = Make("Cinematic");
            var parent = Make("CinematicOParent", path.transform);
            var start = Point("Start", parent.transform, Vector3.zero, CPoint.CPointType.GoToNextPoint);
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            start.gameObject.layer = 2;
            var box = start.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(2, 2, 2);
            box.isTrigger = true;
            var trigger = start.gameObject.AddComponent<CinematicTrigger>();
            trigger.CinematicMessages = new[] { "PlayerCinematicState" };
            trigger.ExitMessages = new[] { "ExitPlayerCinematic" };
            trigger.TargetMessage = new[] { path, hero };
            var sit = Point("Sit", parent.transform, new Vector3(3, 0, 3), CPoint.CPointType.AnimationAndSetInPosition);
            sit.PointParameter = "Sit";
            sit.WaitTimeToNextPoint = 1;
            bench = Make("Bench", sit.transform).transform;
            // The bench is half a unit off the Sit point at (3, 0, 3), so the position check below
            // can tell a snap to AnimationPosition apart from stopping at the point itself.
            bench.position = new Vector3(3.5f, 1, 3);
            sit.AnimationPosition = bench;
            var end = Point("End", parent.transform, new Vector3(6, 0, 3), CPoint.CPointType.GoToNextPoint);
            end.IsEndPoint = true;
            var points = path.AddComponent<CinematicPoints>();
            points.CinematicPointsList.AddRange(new[] { start, sit, end });
            points.GetPlayerAndTransform = true;
        });

        // Vertical is held only until the controls turn off, then released, so no input is still
        // held when control comes back.
        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => !controls.enabled, 3));
        Host.SetAxis("Vertical", 0);
        Assert.True(anim.GetBool("Walk"));

        Assert.True(Host.RunUntil(() => anim.GetBool("Sit"), 10));
        // Assert.Equal goes through Vector3.Equals, which compares the components exactly, not
        // with the tolerance that == uses.
        Assert.Equal(bench.position, controls.transform.position);
        Assert.False(controls.enabled);

        Assert.True(Host.RunUntil(() => controls.enabled, 10));
        Assert.False(anim.GetBool("Sit"));
        Vector3 at = controls.transform.position;
        // Only x and z are compared, so height is ignored; for example, a stop at (6.5, y, 3.5) is
        // about 0.71 away and passes.
        Assert.True(Vector2.Distance(new Vector2(at.x, at.z), new Vector2(6, 3)) <= 0.8f);
        // Control must still be on a second later, so the cinematic has not taken the player
        // again.
        Host.RunSeconds(1);
        Assert.True(controls.enabled);
    }
}
