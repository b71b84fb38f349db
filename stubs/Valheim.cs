// Stand-in for Valheim's own classes that the plug-in reaches: Heightmap's biomes, the game's Localization and its AudioMan.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Audio;

public class Heightmap
{
    [Flags]
    public enum Biome
    {
        Meadows = 1,
        Swamp = 2,
        Mountain = 4,
        BlackForest = 8,
        Plains = 16,
        AshLands = 32,
        DeepNorth = 64,
        Mistlands = 512
    }
}

public class AudioMan
{
    public static AudioMan instance;

    public AudioMixerGroup m_ambientMixer;
}

public class Localization
{
    private readonly Dictionary<string, string> m_translations = new Dictionary<string, string>();

    // Mods patch this method with Harmony, so it must stay a call of its own.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetupLanguage(string language)
    {
        m_translations.Clear();
    }

    private void AddWord(string key, string value)
    {
        m_translations[key] = value;
    }

    public string Translate(string word)
    {
        return m_translations.TryGetValue(word, out string text) ? text : "[" + word + "]";
    }
}
