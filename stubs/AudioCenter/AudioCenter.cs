// Stand-in for AudioCenter (Android native sound plugin, not available here): loadSound gives an id per
// sound file; the sounds played and stopped are recorded by file name in Played and Stopped.
using System.Collections.Generic;

public static class AudioCenter
{
    public static readonly List<string> Played = new List<string>();
    public static readonly List<string> Stopped = new List<string>();

    static readonly List<string> s_Files = new List<string>();

    static AudioCenter()
    {
        UnityEngine.Engine.Resetting += () => { Played.Clear(); Stopped.Clear(); s_Files.Clear(); };
    }

    public static int loadSound(string soundName)
    {
        if (!s_Files.Contains(soundName)) s_Files.Add(soundName);
        return s_Files.IndexOf(soundName) + 1;
    }

    public static void playSound(int soundId)
    {
        if (soundId >= 1 && soundId <= s_Files.Count) Played.Add(s_Files[soundId - 1]);
    }

    public static void stopSound(int soundId)
    {
        if (soundId >= 1 && soundId <= s_Files.Count) Stopped.Add(s_Files[soundId - 1]);
    }
}
