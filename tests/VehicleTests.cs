/*
 * Exercises NPC walking, gamepad driving and reverse lights, each against a freshly built World.
 * Each test advances simulated time with Engine.RunFrame or World.Frames and then reads the
 * resulting component state. No state carries between tests, because every test builds its own
 * World.
 */
using UnityEngine;
using Xunit;

public class VehicleTests
{
    [Fact]
    public void PedestrianWalksTheRouteAndTurnsBackAtTheEnd()
    {
        World w = World.Build();
        w.Start();
        IWNPCTarget[] targets = w.Manager.LoadedCells["1_0"].GetComponentsInChildren<IWNPCTarget>();
        IWNPCMovement npc = w.Manager.LoadedCells["1_0"].GetComponentInChildren<IWNPCMovement>();
        // The assertions below expect the first target's data to list id 1 after this assignment,
        // and to report posz -10 for a local z of -9.6.
        targets[1].Id = 1;
        targets[0].transform.localPosition = new Vector3(0.4f, 0, -9.6f);
        Assert.Equal(new[] { 1 }, targets[0].GetNPCData().targets);
        Assert.Equal(-10, targets[0].GetNPCData().posz);

        // Up to 40 half-second frames, 20 simulated seconds, are allowed for the walker to reach
        // the third target, and the loop exits early once it does.
        for (int i = 0; i < 40 && npc.LastTarget != targets[2]; i++)
        {
            Engine.RunFrame(0.5f);
        }
        Assert.Same(targets[2], npc.LastTarget);
        // Reaching the last target is expected to send the walker back toward the second one
        // rather than stopping it.
        Assert.Same(targets[1], npc.Target);

        npc.Suspend();
        Vector3 stop = npc.transform.position;
        Engine.RunFrame(0.5f);
        Assert.Equal(stop, npc.transform.position);
        Assert.False(npc.Animator.enabled);
        // The dead flag must keep the NPC still even after Resume, so it takes precedence over
        // resumption.
        npc.SetDead(true);
        npc.Resume();
        Engine.RunFrame(0.5f);
        Assert.Equal(stop, npc.transform.position);
        // Clearing the dead flag is expected to restore both animation and movement within one
        // frame.
        npc.SetDead(false);
        Engine.RunFrame(0.5f);
        Assert.True(npc.Animator.enabled);
        Assert.NotEqual(stop, npc.transform.position);
    }

    [Fact]
    public void GamepadDrivesTheDrivetrainAndSignals()
    {
        World w = World.Build();
        w.Start();
        Drivetrain drive = w.Vehicle.GetComponent<Drivetrain>();
        VehicleInputManager vim = w.Game.VIM;
        Assert.True(w.Game.IsGamepad());
        // A 0.1 steering deflection alone is expected to give zero steer, so small stick input is
        // ignored.
        Input.SetAxis("SteeringAxis", 0.1f);
        Engine.RunFrame();
        Assert.Equal(0f, drive.throttle);
        Assert.Equal(0f, drive.steer);

        Input.SetAxis("ThrottleAxis", 1f);
        Input.SetAxis("SteeringAxis", -0.5f);
        Input.SetButton("DirLeft", true);
        Input.SetButton("Horn", true);
        Engine.RunFrame();
        Assert.Equal(1f, drive.throttle);
        Assert.Equal(-0.5f, drive.steer);
        Assert.Equal(0f, drive.brake);
        Assert.True(vim.LeftIndicator.activeSelf);
        Assert.True(vim.Horn.isPlaying);

        // After release, throttle is expected at 0.5 rather than zero after one frame. The left
        // indicator stays on after its button is let go, while the horn stops.
        Input.SetAxis("ThrottleAxis", 0f);
        Input.SetAxis("SteeringAxis", 0f);
        Input.SetButton("DirLeft", false);
        Input.SetButton("Horn", false);
        Engine.RunFrame();
        Assert.Equal(0.5f, drive.throttle);
        Assert.True(vim.LeftIndicator.activeSelf);
        Assert.False(vim.Horn.isPlaying);
    }

    [Fact]
    public void ReverseLightsRiseInReverseAndFallAfter()
    {
        World w = World.Build();
        Drivetrain drive = w.Vehicle.GetComponent<Drivetrain>();
        Material mat = w.Vehicle.GetComponent<ReverseLights>().ReverseMat;
        // Intensity starts at 0.4 so the ranges below measure the rise and fall from a known
        // value.
        mat.SetFloat("_Intensity", 0.4f);
        w.Start();
        drive.gear = drive.firstReverse;
        World.Frames(1);
        // One frame in reverse lifts 0.4 into 0.55 to 0.7, and twelve more bring it to about 1.5.
        Assert.InRange(mat.GetFloat("_Intensity"), 0.55f, 0.7f);
        World.Frames(12);
        Assert.InRange(mat.GetFloat("_Intensity"), 1.4f, 1.6f);
        // The gear after firstReverse counts as not reverse, and ten frames bring intensity back
        // down into 0.2 to 0.4.
        drive.gear = drive.firstReverse + 1;
        World.Frames(10);
        Assert.InRange(mat.GetFloat("_Intensity"), 0.2f, 0.4f);

        // Out of reverse, a value reset to 0.4 must stay exactly 0.4 over ten frames, even with a
        // second ReverseLights initialized on the same material.
        mat.SetFloat("_Intensity", 0.4f);
        w.Vehicle.AddComponent<ReverseLights>().Initialize(mat);
        World.Frames(10);
        Assert.Equal(0.4f, mat.GetFloat("_Intensity"));
    }
}
