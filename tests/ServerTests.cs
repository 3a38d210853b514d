/*
 * Runs WWWFormScore against a local ServerStandIn on a free port, whose URL goes into the
 * GAME_SERVER environment variable before each test. The requests are real network calls. RunUntil
 * therefore frames the engine and sleeps in real time until the status text or the server's
 * recorded subscriptions show a result. Asserts then read the status label, Country in PlayerPrefs
 * and the subscriptions the server received.
 */
using System;
using System.Globalization;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// The country lookup and the subscription, against the server stand-in on this machine.
/// </summary>
public class ServerTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so each test gets its own server.
    /// </summary>
    readonly ServerStandIn server = new ServerStandIn(ServerStandIn.FreePort());

    public ServerTests()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        server.Dispose();
        base.Dispose();
    }

    /// <summary>Frames in real time until the condition holds (the requests are real).</summary>
    static void RunUntil(Func<bool> done)
    {
        // Runs at most 500 frames with a 10 ms sleep each, about 5 s. On timeout it returns
        // quietly and leaves the asserts to fail.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Engine.Frame();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void TheFixGivesTheCountryOrKeepsTheStoredOne()
    {
        // On a device whose locale writes decimal commas.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under German culture, a number written culture-sensitively reads 48,85. Getting FR back
        // shows the coordinates still reached the server in a form it could use.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        PlayerPrefs.SetString("Country", "XX");
        Input.location.SetFix(48.85f, 2.35f);
        Menu();
        WWWFormScore score = Find<WWWFormScore>();
        RunUntil(() => score.Status.text.StartsWith("Coutry"));
        // The culture is restored before the asserts, so a failing assert cannot leave it changed
        // for later code.
        CultureInfo.CurrentCulture = culture;
        Assert.Equal("FR", PlayerPrefs.GetString("Country"));
        Assert.Equal("Coutry FR", score.Status.text);

        PlayerPrefs.SetString("Country", "XX");
        // A fix the server answers with ZERO_RESULTS leaves the stored XX in place; the extra 0.5
        // s gives any late write time to show.
        Input.location.SetFix(0f, -150f);
        score.getGeographicalCoordinates();
        RunUntil(() => score.Status.text.Contains("ZERO_RESULTS"));
        Engine.Run(0.5f);
        Assert.Equal("XX", PlayerPrefs.GetString("Country"));

        // With the server closed the request is refused, the status reports it and Country is
        // kept.
        server.Dispose();
        score.getGeographicalCoordinates();
        // Waits until the status has moved past the earlier ZERO_RESULTS text and the in-progress
        // message.
        RunUntil(() => !score.Status.text.Contains("ZERO_RESULTS") && score.Status.text != "coroutine Working");
        Assert.Contains("refused", score.Status.text);
        Assert.Equal("XX", PlayerPrefs.GetString("Country"));
    }

    [Fact]
    public void PushDataSendsTheSubscription()
    {
        PlayerPrefs.SetString("PlayerGPS", "player@mail.test");
        PlayerPrefs.SetString("Country", "DE");
        Menu();
        WWWFormScore score = Find<WWWFormScore>();
        score.StartCoroutine(score.PushData());
        RunUntil(() => server.Subscriptions.Count > 0);
        // Exactly one subscription arrives, carrying the stored PlayerGPS and Country values, with
        // Country sent in the city field.
        Subscription s = Assert.Single(server.Subscriptions);
        Assert.Equal("Melvovel", s.name);
        Assert.Equal("player@mail.test", s.email);
        Assert.Equal("DE", s.city);
    }
}
