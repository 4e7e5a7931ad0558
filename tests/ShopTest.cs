using System;
using System.IO;
using System.Linq;
using EngineStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's shop scene, built anew, with the example's commands.</summary>
public abstract class ShopTest
{
    protected readonly ShopScene scene = ShopScene.Build();

    protected ShopTest()
    {
        UnityEngine.Random.InitState(7);
    }

    protected static void Run(float seconds) => ShopScene.Frames((int)Math.Round(seconds * 60));

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) ShopScene.Command(command);
    }

    /// <summary>Any object of the scene by name, active or not.</summary>
    protected static GameObject Obj(string name) => Host.Objects.First(g => g.name == name);

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>The customer walks in; the greeting and request are clicked through and the order taken.</summary>
    protected void TakeOrder()
    {
        Run(3);
        Do("click 800 500", "click 800 500");
        Run(6);
        Do("press Order");
        Run(1);
    }

    /// <summary>A straight tunnel along y = 0 from x = -7 to the goal at x = 7; the pen starts at its left end.</summary>
    protected void StartStraightCarving()
    {
        scene.pen.jitterAmount = 0;
        scene.maze.wiggleChaos = 0;
        scene.maze.startYRange = scene.maze.endYRange = new Vector2Int(0, 0);
        TakeOrder();
        Do("press Eye 0", "press Eye Next");
        Run(0.1f);
    }

    /// <summary>One horizontal stroke across the painting's 128 x 128 detection area at screen height y.</summary>
    protected static void Stroke(float y) => Do($"down 736 {y}", $"move 800 {y}", $"move 864 {y}", "up");

    /// <summary>Paints every block row of the detection area, then holds still long enough for a coverage check.</summary>
    protected static void PaintDetectionArea()
    {
        for (int row = 0; row < 16; row++) Stroke(440 + row * 8);
        HoldForCheck();
    }

    protected static void HoldForCheck()
    {
        Do("down 800 500");
        for (int i = 0; i < 13; i++) Do("move 800 500");
        Do("up");
    }
}
