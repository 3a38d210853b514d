// The player's start: loads the boot scene and plays one short session through the handlers that a
// player's clicks and keys reach. The output is the game's own log.
using System.Threading;
using Servers;
using UnityEngine;
using UObject = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        ServerStandIn server = null;
        if (System.Array.IndexOf(args, "--servers") >= 0)
        {
            server = new ServerStandIn(ServerStandIn.FreePort());
            System.Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
            Input.location.SetFix(48.85f, 2.35f);
        }

        Debug.Log("== boot ==");
        Application.LoadLevel(0);
        Until(() => Application.loadedLevel == 1);
        Settle(server);

        Debug.Log("== menu: Play, mission 1, level 1, Continue ==");
        UObject.FindObjectOfType<MainMenuUiController>().Play();
        Engine.Run(1.5f);
        MissionSelectionUIController missions = UObject.FindObjectOfType<MissionSelectionUIController>();
        missions.MissionClicked(1);
        missions.ContinuePressed();
        Until(() => Application.loadedLevel == 2);

        Debug.Log("== level: tutorial step, fire (F), missile (G) ==");
        Engine.Run(1f);
        UIManager ui = UObject.FindObjectOfType<UIManager>();
        ui.continueTutorial();
        Engine.Run(3f);
        Input.SetKey(KeyCode.F, true);
        Engine.Run(1f);
        Input.SetKey(KeyCode.F, false);
        Input.SetKey(KeyCode.G, true);
        Engine.Frame();
        Input.SetKey(KeyCode.G, false);
        Engine.Run(0.5f);

        Debug.Log("== pause, Home ==");
        ui.PauseBtnPressed();
        ui.pausePanel.GetComponent<BaseUI>().Home();
        Until(() => Application.loadedLevel == 1);
        Settle(server);

        if (server != null)
        {
            server.Dispose();
        }
        return 0;
    }

    /// <summary>Frames until the condition holds, at most 10 seconds of them.</summary>
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Half a second of menu frames; with the servers, frames in real time until the menu's
    /// country lookup (a real request) has written its result, at most 5 seconds.</summary>
    static void Settle(ServerStandIn server)
    {
        Engine.Run(0.5f);
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (server != null && watch.Elapsed.TotalSeconds < 5 && !UObject.FindObjectOfType<WWWFormScore>().Status.text.StartsWith("Coutry"))
        {
            Thread.Sleep(5);
            Engine.Frame();
        }
    }
}
