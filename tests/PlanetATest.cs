using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static Instances, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's PlanetA afresh and plays it with host events.</summary>
public abstract class PlanetATest
{
    protected PlanetATest() { PlanetA.Load(); }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) PlanetA.Play(line);
    }

    /// <summary>Plays the lines and returns what the scripts logged meanwhile.</summary>
    protected static string Logged(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Play(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static float O2 => Get<Slider>("O2Slider").value;
    protected static int Status => Get<Animator>("Astronaut").GetInteger("Status");
    protected static int SpawnedBubbles => Host.objects.Count(o => o.name == "WhiteBubble(Clone)");

    protected static void Give(string color, int count)
    {
        for (int i = 0; i < count; i++) PlayerItems.Instance.addBubble(color);
    }
}
