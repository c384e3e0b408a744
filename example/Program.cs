using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: loads the main menu, clicks Play, runs frames until the game scene is
/// active, runs some seconds of the game and prints what it sees.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 32;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.RunFrame(FrameTime);
        GameObject.Find("MainMenu").GetComponent<MainMenu>().PlayBtnClick();
        while (SceneManager.GetActiveScene().buildIndex != 1)
        {
            EngineHost.RunFrame(FrameTime);
        }
        for (int i = 0; i < 5 / FrameTime && EngineHost.running; i++)
        {
            EngineHost.RunFrame(FrameTime);
        }
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().buildIndex);
        foreach (Zombee zombee in EngineHost.objects.Select(o => o.GetComponent<Zombee>()).Where(z => z && z.gameObject.activeSelf))
        {
            Console.WriteLine("Enemy " + zombee.name + " (" + zombee.zombietype + ") at " + zombee.transform.position);
        }
        foreach (string button in new[] { "LeftButton", "RightButton" })
        {
            Console.WriteLine(button + " ammo: '" + GameObject.Find(button).transform.GetChild(5).GetComponent<Text>().text + "'");
        }
    }
}
