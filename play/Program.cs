// The start: plays Unity's part. It loads the first scene ("Logo"), lets Scenes make each scene's objects,
// and runs frames until the menu's title page shows; then it prints which page is active.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Console.WriteLine("Persistent folder: " + Application.persistentDataPath);
        Scenes.Install();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name);

        SceneManager.LoadScene("Logo");
        float logoPeak = 0f;
        bool shown = Engine.RunUntil(() =>
        {
            var logo = UnityEngine.Object.FindObjectOfType<LogoManager>();
            if (logo != null) logoPeak = Math.Max(logoPeak, logo._Logo.alpha);
            var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
            return Scenes.ActivePage() != null && !menu._LogoManagerObj.activeSelf;
        }, 30f);
        Console.WriteLine("Logo faded in to alpha " + logoPeak.ToString("0.0") + " and out");
        Engine.Run(1f);

        Console.WriteLine("Menu BGM playing: " + UnityEngine.Object.FindObjectOfType<SoundManager>()._bgmStorage1.isPlaying);
        Console.WriteLine("Active page: " + (Scenes.ActivePage() ?? "none"));
        return shown ? 0 : 1;
    }
}
