/*
 * Runs the SkitteringMadness plug-in outside the game and prints what it registers with the Jotunn
 * managers. Once the plug-in's Awake has run, it lists the items, prefabs and creatures. It raises
 * the vanilla-prefabs event before listing sound prefabs and the vanilla-locations event before
 * listing locations, so whatever the plug-in adds in those handlers is included. It also
 * translates each localization key and prints the world spawners.
 */
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using Jotunn.Managers;
using SpawnThat.Spawners;
using UnityEngine;
using UnityEngine.Audio;

namespace SkitteringMadness.Example
{
    // Plays the host's part: what BepInEx and the game do around the plug-in.
    public static class Host
    {
        public static void Main(string[] args)
        {
            // The first argument picks the language, so running with German translates into
            // German; with no arguments it is English.
            string language = args.Length > 0 ? args[0] : "English";
            // AudioMan.instance is filled before the plug-in loads, and its mixer is named
            // Ambient, so the sound listing shows Ambient for each SFX_ prefab routed to this
            // group.
            AudioMan.instance = new AudioMan { m_ambientMixer = new AudioMixerGroup { name = "Ambient" } };
            LoadPlugin();
            foreach (var item in ItemManager.Instance.Items)
            {
                Console.WriteLine($"item: {item.ItemPrefab.name}");
            }
            foreach (var prefab in PrefabManager.Instance.Prefabs)
            {
                Console.WriteLine($"prefab: {prefab.Prefab.name}");
            }
            foreach (var creature in CreatureManager.Instance.Creatures)
            {
                Console.WriteLine($"creature: {creature.Prefab.name} drops {string.Join(", ", creature.Config.DropConfigs.Select(drop => $"{drop.Item} {drop.MinAmount}-{drop.MaxAmount} at {drop.Chance}%"))}");
            }

            PrefabManager.RaiseOnVanillaPrefabsAvailable();
            foreach (var sfx in PrefabManager.Instance.Prefabs.Where(prefab => prefab.Prefab.name.StartsWith("SFX_")))
            {
                Console.WriteLine($"sound: {sfx.Prefab.name} plays on {sfx.Prefab.GetComponent<AudioSource>().outputAudioMixerGroup?.name}");
            }

            var localization = new Localization();
            // The Localization here only clears its table in SetupLanguage, so a key that nothing
            // has added prints in brackets, such as [word].
            localization.SetupLanguage(language);
            foreach (string word in SMLocal.t.Keys)
            {
                Console.WriteLine($"{language}: {word} = {localization.Translate(word)}");
            }

            ZoneManager.RaiseOnVanillaLocationsAvailable();
            foreach (var location in ZoneManager.Instance.Locations)
            {
                Console.WriteLine($"location: {location.Prefab.name} {location.Config}");
            }

            foreach (var spawner in SpawnerConfigurationManager.RaiseOnConfigure().WorldSpawners.Values)
            {
                Console.WriteLine($"world spawner: {spawner}");
            }
        }

        // As BepInEx does: finds the plug-in class in its assembly and adds it to a GameObject, which runs its Awake.
        public static void LoadPlugin()
        {
            // First throws if no type in the assembly carries BepInPlugin.
            Type plugin = Assembly.Load("SkitteringMadness").GetTypes().First(type => type.GetCustomAttribute<BepInPlugin>() != null);
            BepInPlugin info = plugin.GetCustomAttribute<BepInPlugin>();
            Console.WriteLine($"Loading [{info.Name} {info.Version}]");
            // The plug-in's constructor reads the same attribute to name its logger, and
            // AddComponent then calls its Awake.
            new GameObject("BepInEx_Manager").AddComponent(plugin);
        }
    }
}
