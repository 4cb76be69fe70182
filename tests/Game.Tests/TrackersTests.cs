// Tests of the SDK's tracking requests (DalmevanTrackers through DalmevanTrackersAPI): they reach a
// local HTTP server standing for the tracking endpoint.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.GDPR;
using UnityEngine;
using Xunit;

public class TrackersTests : GameTest, IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly ConcurrentQueue<string> queries = new ConcurrentQueue<string>();

    public TrackersTests()
    {
        // Port 0 lets the OS choose a free port. The probe is stopped so that the HttpListener can
        // bind the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string prefix = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(prefix);
        listener.Start();
        // The server loop runs in the background for the test's lifetime and is not awaited.
        Task.Run(Serve);
        // Requests the SDK sends to the tracking endpoint base are redirected to the local
        // listener.
        StandIn.UrlRewrites["https://trackers.analytics.example/"] = prefix;
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            // Once Dispose closes the listener, GetContextAsync throws, and the catch ends the
            // loop.
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            // Only the query string is kept. The response is closed with its default status.
            queries.Enqueue(context.Request.Url.Query);
            context.Response.Close();
        }
    }

    /// <summary>
    /// The listener is closed first, which also stops Serve. Dispose() is then called by name,
    /// which resolves to an inherited method, because an explicit interface implementation cannot
    /// be called that way.
    /// </summary>
    void IDisposable.Dispose()
    {
        listener.Close();
        Dispose();
    }

    /// <summary>Waits until the server got the event (at most 8 s real time), game time standing still; its parameters.</summary>
    Dictionary<string, string> Received(string eventName)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed < TimeSpan.FromSeconds(8))
        {
            // The trailing "&" matches the whole event name, since event_name comes first and
            // parameters follow. Without it, "app_open" would also match any longer name that
            // begins with it.
            string query = queries.FirstOrDefault(q => q.Contains("event_name=" + eventName + "&"));
            if (query != null)
                return query.TrimStart('?').Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            // The loop polls in real time because requests arrive on other threads while game time
            // stands still.
            Thread.Sleep(1);
        }
        throw new TimeoutException(eventName + " did not reach the server");
    }

    [Fact]
    public void AppOpenAtSdkStartReachesEndpoint_WithAppIdentityAndDataSource()
    {
        // Starting the SDK alone is enough to send app_open.
        new GameObject("sdk").AddComponent<CyveBexBehaviour>();
        Dictionary<string, string> open = Received("app_open");
        Assert.Equal("com.example.game", open["bundle_id"]);
        Assert.Equal("1.0", open["app_version"]);
        Assert.Equal("YOUR_TRACKERS_TOKEN", open["data_source"]);
    }

    [Fact]
    public void IdfaSentOnlyWithAdsConsent_StoredConsentAppliedBeforeAppOpen_EventsOfTheRunShareTheSession()
    {
        DalmevanGDPR.SetConsent(true, false);
        Relaunch(); // the answer is read from PlayerPrefs; app_open is sent at once
        Dictionary<string, string> open = Received("app_open");
        // Ads consent is withdrawn after app_open, so the later fs_shown must carry
        // "no_consent_given" instead of the device identifier.
        DalmevanGDPR.SetConsent(false, false);
        Wait(6); // the launch interstitial is shown
        Dictionary<string, string> shown = Received("fs_shown");
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, open["idfa"]);
        Assert.Equal("no_consent_given", shown["idfa"]);
        // Both events of one run share a session id, and that id must parse as a GUID.
        Assert.Equal(open["session_id"], shown["session_id"]);
        Assert.True(Guid.TryParse(open["session_id"], out _));
    }
}
