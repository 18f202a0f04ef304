using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Effects;
using Xunit;

public class FireTests
{
    private static IWFire LoadFire(World w, bool burned)
    {
        FireObjectData fod = new FireObjectData();
        fod.Number = 1;
        fod.FireTime = SSTools.Seconds() + 600;
        fod.Burned = burned;
        w.Game.Fires.Add(fod);
        w.Start();
        IWFire fire = (IWFire)w.Manager.GetCell(2, 1, 0, -1, IWDirection.IWEast).Assets[0];
        Assert.Same(fod, fire.FOD);
        return fire;
    }

    private static IWFire StartFight(World w, float water)
    {
        IWFire fire = LoadFire(w, false);
        VehicleInputManager vim = w.Game.VIM;
        vim.Water = water;
        w.Menu.Fire.gameObject.SetActive(true);
        fire.StartFireFight(vim, w.Menu.Fire);
        Input.mousePosition = new Vector3(Screen.width / 2 + 100, Screen.height / 2, 0);
        Input.SetMouseButton(0, true);
        return fire;
    }

    [Fact]
    public void WaterOnTheFireExtinguishesIt()
    {
        World w = World.Build();
        IWFire fire = StartFight(w, 500);
        Assert.False(w.Vehicle.activeSelf);
        Assert.False(fire.DefaultObject.activeSelf);
        w.Menu.Fire.SendMessage("OnPress", true);
        w.Menu.Fire.SendMessage("OnDrag", new Vector2(0, 100));
        World.Frames(10);
        Assert.Equal(52f, fire.ActiveLod.FireHealth, 2);
        w.Menu.Fire.SendMessage("OnPress", false);
        HUDText hud = w.Menu.Fire.HealthText[0];
        bool said = false;
        for (int i = 0; i < 600 && !said; i++)
        {
            Engine.RunFrame();
            said = hud.Entries.Exists(delegate(HUDText.Entry e) { return e.text == "Extinguished!"; });
        }
        Input.SetMouseButton(0, false);
        Assert.True(said && fire.Extinguished);
        Assert.True(w.Game.VIM.Water < 500);
        Assert.Equal(Mathf.CeilToInt(w.Game.VIM.Water) + " / 500", w.Menu.WaterAmount.text);
        Assert.True(fire.Steam.particleCount > 0);
        Assert.Equal(-3f, fire.Steam.transform.position.z - fire.transform.position.z, 2);
        Assert.InRange(fire.Hose.transform.localEulerAngles.y, 10f, 15f);

        w.Menu.Fire.SendMessage("OnPress", true);
        w.Menu.Fire.SendMessage("OnDrag", new Vector2(50, 0));
        Engine.RunFrame();
        Assert.Equal(35f, fire.Hose.transform.localEulerAngles.y, 2);
        Assert.Equal(0f, w.Menu.Fire.Progress.fillAmount);

        fire.StopFireFight();
        Assert.True(w.Vehicle.activeSelf);
        Assert.False(fire.GetComponentInChildren<FireTriggerHelper>());
    }

    [Fact]
    public void HoseStopsWhenTheWaterRunsOut()
    {
        World w = World.Build();
        IWFire fire = StartFight(w, 1);
        Hose hose = fire.Hose.GetComponent<Hose>();
        World.Frames(10);
        Input.SetMouseButton(0, false);
        Assert.True(w.Game.VIM.Water <= 0);
        Assert.False(hose.enabled);
        Assert.Equal(0f, hose.Power);
    }

    [Fact]
    public void BurnedFireStartsAtZeroHealth()
    {
        IWFire fire = LoadFire(World.Build(), true);
        Assert.True(fire.Extinguished);
        Assert.Equal(0f, fire.ActiveLod.Fires[0].Particles[0].main.startSizeMultiplier);
    }

    [Fact]
    public void CustomValuesCarryTheFireNumber()
    {
        World w = World.Build();
        IWFire fire = LoadFire(w, false);
        IWFire other = (IWFire)w.Manager.GetCell(2, 1, 0, -1, IWDirection.IWEast).Assets[0];
        other.Number = 5;
        other.DeSerializeCustom(new List<object>() { 5 });
        Assert.Null(other.FOD);
        Assert.True(other.DefaultObject.activeSelf);
        other.DeSerializeCustom(fire.SerializeCustom());
        Assert.Equal(1, other.Number);
        Assert.NotNull(other.FOD);
    }
}
