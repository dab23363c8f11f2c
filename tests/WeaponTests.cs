/*
 * Match test of the hero's weapons: shooting a zombie, automatic reload, switching to a second
 * weapon, overheating and cooling. The match gets a zombie 10 units ahead, a rifle holding 5
 * rounds with 12 in reserve, a fast-firing second weapon, and the UI pieces that show notices and
 * heat. The test holds and releases Space, then reads HUD texts, zombie health and overheat state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : Match
{
    [Fact]
    public void J22_hero_shoots_an_enemy_reloads_switches_and_overheats()
    {
        AIZombie zombie = null;
        LineRenderer aim = null;
        BuildMatch(false, () =>
        {
            var z = Make("Zombie");
            z.transform.position = new Vector3(0, 1, 10);
            z.AddComponent<CapsuleCollider>();
            zombie = z.AddComponent<AIZombie>();
            zombie.Anim = z.AddComponent<Animator>();
            // High health keeps the zombie alive. Three hits take it from 1000 to 970, so each hit
            // is expected to do 10.
            zombie.Health = 1000;
            z.AddComponent<RecibeImpact>().ImpactEffect = Host.Prefab("Blood");

            var rifle = Guns.Weapons[0];
            // Five rounds in the clip and twelve in reserve, so one reload leaves 5 and 7.
            rifle.Bullets = rifle.TotalBullets = 5;
            rifle.BulletsInCartridge = rifle.TotalCartridge = 12;
            // The second weapon fires every 0.1 seconds so that it heats up within a few seconds
            // of held fire.
            Guns.Weapons[1].FireRate = 0.1f;
            Guns.gameObject.AddComponent<ReloadAGA>();
            aim = Make("AimLine", Guns.transform).AddComponent<LineRenderer>();
            Set(Set(aim.gameObject.AddComponent<ShootSegmentLine>(), "Renderer", aim), "ChangeW", Guns);

            var notice = Host.Prefab("Notice");
            var ui = notice.AddComponent<ShowUI>();
            ui.transform = notice.AddComponent<RectTransform>();
            ui.image = Picture("Icon", notice.transform);
            ui.text = Label("Message", notice.transform);
            var action = Make("GameAction").AddComponent<AdvancedGameAction>();
            action.Parent = Make("Canvas").AddComponent<RectTransform>();
            action.textPrefab = ui;
            var effect = Make("OverheatEffect").AddComponent<OverheatEffect>();
            Set(effect, "TargetScaler", Make("HeatIcon").AddComponent<ScaleFrequencyTrigger>());
            Set(effect, "ImageItems", new[] { Set(new OverheatEffect.ImageColors(), "Image", GM.ImageOverheat) });
        });
        bool Shows(string message) => Object.FindObjectsOfType<Text>().Any(t => t.text == message);
        Host.Frame();
        Assert.Equal("5", GM.TextBullets.text);
        Assert.Equal("12", GM.TextCartridge.text);

        Host.PressKey(KeyCode.Space);
        Host.RunSeconds(0.5f);
        Assert.Equal("2", GM.TextBullets.text);
        Assert.Equal(970, zombie.Health);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        // A bullet is expected near z = 9.5, which is the zombie at z = 10 less the default
        // capsule radius of 0.5.
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => Mathf.Abs(b.transform.position.z - 9.5f) < 0.1f);
        Assert.Equal(1f, aim.material.color.a);

        Host.RunSeconds(0.5f);
        Assert.Equal("0", GM.TextBullets.text);
        Assert.True(Shows("Reloading..."));
        Host.ReleaseKey(KeyCode.Space);
        // Within 1.6 seconds the reload refills the clip from the reserve. With Space released,
        // the aim line fades out.
        Host.RunSeconds(1.6f);
        Assert.Equal("5", GM.TextBullets.text);
        Assert.Equal("7", GM.TextCartridge.text);
        Assert.Equal(0f, aim.material.color.a);

        // The switch is triggered by setting ActiveWeapon and sending SetSwicht with the hero's
        // own SwichtTime.
        Guns.ActiveWeapon = 1;
        Hero.SendMessage("SetSwicht", Hero.SwichtTime);
        Host.PressKey(KeyCode.Space);
        Host.RunSeconds(1f);
        Assert.True(Guns.Weapons[1].Active);
        Assert.False(Guns.Weapons[0].Active);
        var heat = Guns.Weapons[1].GetComponent<WeaponOverheating>();
        Assert.Equal(0f, heat.overheatPorcent);
        // Two more seconds of held fire lock the weapon, show the Overheat notice and fill the
        // heat image past 0.8.
        Host.RunSeconds(2f);
        Assert.True(heat.isLoked);
        Assert.True(Shows("Overheat"));
        Assert.True(GM.ImageOverheat.fillAmount > 0.8f);

        Host.ReleaseKey(KeyCode.Space);
        // After 4.1 seconds released the lock clears, and a quarter-second burst then shows
        // Cooling instead of Overheat.
        Host.RunSeconds(4.1f);
        Assert.False(heat.isLoked);
        Host.PressKey(KeyCode.Space);
        Host.RunSeconds(0.25f);
        Host.ReleaseKey(KeyCode.Space);
        Host.Frame();
        Assert.True(Shows("Cooling"));
        Assert.False(Shows("Overheat"));
    }
}
