// Tests of the SDK's retry backoff (ExponentialBackoff), run on the SDK's object as the scene has it:
// delay, doubling up to the cap, a single pending run, and Reset.
using System.Collections.Generic;
using CyveBexSdk.Internal;
using UnityEngine;
using Xunit;

public class ExponentialBackoffTests : GameTest
{
    public ExponentialBackoffTests() => new GameObject("sdk").AddComponent<CyveBexBehaviour>();

    [Fact]
    public void RunsAfterTheDelay_WhichDoublesUpToTheCap()
    {
        var runs = new List<float>();
        ExponentialBackoff.ExpBackoff backoff = null;
        backoff = ExponentialBackoff.CreateExpBackoff(() =>
        {
            runs.Add(Time.realtimeSinceStartup);
            if (runs.Count < 10) backoff.Start(); // retry, as a failed load does
        }, "test");
        backoff.Start();
        StandIn.Run(0.45f, 0.05f);
        Assert.Empty(runs);

        StandIn.Run(260, 0.05f);
        float[] delays = { 0.5f, 1, 2, 4, 8, 16, 32, 64, 64, 64 };
        Assert.Equal(delays.Length, runs.Count);
        float previous = 0;
        for (int i = 0; i < delays.Length; i++)
        {
            Assert.InRange(runs[i] - previous, delays[i] - 0.06f, delays[i] + 0.06f);
            previous = runs[i];
        }
    }

    [Fact]
    public void OnlyOneRunIsPendingAtATime()
    {
        int runs = 0;
        var backoff = ExponentialBackoff.CreateExpBackoff(() => runs++, "test");
        backoff.Start();
        backoff.Start();
        Wait(1.5f);
        Assert.Equal(1, runs);
        backoff.Start(); // the ignored Start did not double the delay: 1 s, not 2 s
        Wait(1.1f);
        Assert.Equal(2, runs);
    }

    [Fact]
    public void ResetGoesBackToTheFirstDelay()
    {
        int runs = 0;
        var backoff = ExponentialBackoff.CreateExpBackoff(() => runs++, "test");
        backoff.Start();
        Wait(0.6f);
        backoff.Start();
        Wait(1.1f); // the next delay would be 2 s
        backoff.Reset();
        backoff.Start();
        Wait(0.6f);
        Assert.Equal(3, runs);
    }
}
