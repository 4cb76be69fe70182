// Tests of the tracking query string (TrackersParams.ToString).
using System;
using System.Collections.Generic;
using CyveBexSdk.Internal.Analytics.Trackers;
using Xunit;

public class TrackersParamsTests : GameTest
{
    [Fact]
    public void QueryStartsWithEventName_ParametersFollowInOrder_EmptyKeysSkipped()
    {
        // The empty key must be dropped, the null value must come out as "session_id=", and the
        // remaining pairs must follow event_name in the order they were added.
        var data = new TrackersParams
        {
            event_name = "fs_shown",
            parameters = new Dictionary<string, string>
            {
                { "bundle_id", "x" }, { "", "lost" }, { "session_id", null }, { "platform", "android" }
            }
        };
        Assert.Equal("?event_name=fs_shown&bundle_id=x&session_id=&platform=android", data.ToString());
    }

    [Fact]
    public void EmptyEventNameThrows()
    {
        var data = new TrackersParams { event_name = "", parameters = new Dictionary<string, string> { { "a", "b" } } };
        // Assert.Throws needs exactly System.Exception, so a derived exception type would fail
        // this test.
        Assert.Throws<Exception>(() => data.ToString());
    }
}
