using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes the way its Main does and runs their frames.
/// </summary>
static class Host
{
    public const float Frame = 0.125f;

    public static void Load(int scene)
    {
        Time.timeScale = 1;
        CF2Input.heldKeys.Clear();
        Scenes.Register();
        SceneManager.LoadScene(scene);
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame)
        {
            EngineHost.RunFrame(Frame);
        }
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// The active objects that carry T.
    /// </summary>
    public static T[] All<T>() where T : Component => EngineHost.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c).ToArray();
}
