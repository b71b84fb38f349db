/*
 * Loads the plug-in once and then checks what it registers with Jotunn's managers and how its
 * handlers react when the tests raise the locations, prefabs and SpawnThat configure events, plus
 * the words it adds to Localization. The managers, AudioMan.instance and Console.Out are shared
 * static state that the tests change, so parallel test runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using Jotunn.Configs;
using Jotunn.Managers;
using SkitteringMadness.Example;
using SpawnThat.Spawners;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SkitteringMadness.Tests
{
    public class PluginTests
    {
        static PluginTests()
        {
            // A static constructor runs once before the first test in the class, so every test
            // sees the same already-loaded plug-in and its registrations.
            Host.LoadPlugin();
        }

        [Fact]
        public void AwakeRegistersItemsPrefabsAndCreatures()
        {
            var items = ItemManager.Instance.Items.Select(item => item.ItemPrefab.name).ToList();
            // Ten trophies plus eighteen attack items make 28, so the count check below leaves
            // room for no other item.
            Assert.Equal(10, items.Count(name => name.StartsWith("Trophy_")));
            Assert.Equal(18, items.Count(name => name.Contains("_Attack")));
            Assert.Equal(28, items.Count);

            var prefabs = PrefabManager.Instance.Prefabs.Select(prefab => prefab.Prefab.name).ToList();
            // 10 "_RD_" prefabs, 6 sounds, 5 effects and the three named prefabs make 24, the
            // total checked below.
            Assert.Equal(10, prefabs.Count(name => name.Contains("_RD_")));
            Assert.Equal(6, prefabs.Count(name => name.StartsWith("SFX_")));
            Assert.Equal(5, prefabs.Count(name => name.StartsWith("FX_") || name.StartsWith("VFX_")));
            Assert.Contains("AoE_ScorpionBoss_SM", prefabs);
            Assert.Contains("ScorpionBoss_Spawn_SM", prefabs);
            Assert.Contains("Spawner_Scorpion_SM", prefabs);
            Assert.Equal(24, prefabs.Count);

            Assert.Equal(10, CreatureManager.Instance.Creatures.Count);
            foreach (var creature in CreatureManager.Instance.Creatures)
            {
                bool boss = creature.Prefab.name == "ScorpionBoss_SM";
                // Assert.Equal compares the two drops in order: coins always come first, then the
                // creature's own trophy at 25% for the boss and 2% for the rest.
                Assert.Equal(new[]
                {
                    new DropConfig { Item = "Coins", MinAmount = 17, MaxAmount = 34, Chance = 100f },
                    new DropConfig { Item = "Trophy_" + creature.Prefab.name, MinAmount = 1, MaxAmount = 1, Chance = boss ? 25f : 2f }
                }, creature.Config.DropConfigs);
            }
        }

        [Fact]
        public void LocationsEventAddsTheBossLocation()
        {
            ZoneManager.RaiseOnVanillaLocationsAvailable();

            // Assert.Single fails unless the handler added exactly one location.
            var location = Assert.Single(ZoneManager.Instance.Locations);
            Assert.Equal("Loc_ScorpionBoss_SM", location.Prefab.name);
            Assert.Equal(new LocationConfig { Biome = Heightmap.Biome.Mistlands, Quantity = 4, Priotized = true, ExteriorRadius = 12f, MinAltitude = 2f, ClearArea = true, MinDistanceFromSimilar = 1000f }, location.Config);
        }

        [Fact]
        public void PrefabsEventRoutesEverySoundToTheAmbientMixer()
        {
            // A fresh mixer group gives Assert.Same below one object that each sound's output must
            // be.
            AudioMan.instance = new AudioMan { m_ambientMixer = new AudioMixerGroup() };

            PrefabManager.RaiseOnVanillaPrefabsAvailable();

            var sounds = PrefabManager.Instance.Prefabs.Where(prefab => prefab.Prefab.name.StartsWith("SFX_")).ToList();
            Assert.Equal(6, sounds.Count);
            Assert.All(sounds, sound => Assert.Same(AudioMan.instance.m_ambientMixer, sound.Prefab.GetComponent<AudioSource>().outputAudioMixerGroup));
        }

        [Fact]
        public void PrefabsEventWithoutAudioManWarnsAndGoesOn()
        {
            // With no AudioMan the handler has to log and return rather than throw; the console is
            // captured to read that message.
            AudioMan.instance = null;
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                PrefabManager.RaiseOnVanillaPrefabsAvailable();
            }
            finally
            {
                // Restored in finally so a throwing handler cannot leave later tests writing into
                // this StringWriter.
                Console.SetOut(console);
            }

            Assert.Contains("Naga Tribes: SFX Fix Failed", output.ToString());
        }

        [Fact]
        public void ConfigureSetsUpTheTenWorldSpawnersInTheirChain()
        {
            // RaiseOnConfigure builds a new collection on each call, so this sees only what the
            // plug-in's handler configured just now.
            var spawners = SpawnerConfigurationManager.RaiseOnConfigure().WorldSpawners;

            // Keys are sorted because a Dictionary's enumeration order is not something to compare
            // against.
            Assert.Equal(Enumerable.Range(26700, 10), spawners.Keys.OrderBy(id => id));
            var red = spawners[26709];
            Assert.Equal(("ScorpionRed_SM", "Red Scorpion", Heightmap.Biome.Meadows, 18f, TimeSpan.FromSeconds(300), 1, 2, 1, 1f, "defeated_goblinking"),
                (red.PrefabName, red.TemplateName, red.ConditionBiomes, red.SpawnChance, red.SpawnInterval, red.PackSizeMin, red.PackSizeMax, red.MaxSpawned, red.ConditionAltitudeMin, red.ConditionRequiredGlobalKey));
            var boss = spawners[26700];
            Assert.Equal(("ScorpionBoss_SM", "Sarkoth", Heightmap.Biome.AshLands, 100f, TimeSpan.FromSeconds(14400), 1, 1, 1250f, "killed_scorpionblack"),
                (boss.PrefabName, boss.TemplateName, boss.ConditionBiomes, boss.SpawnChance, boss.SpawnInterval, boss.PackSizeMin, boss.PackSizeMax, boss.MinDistanceToOther, boss.ConditionRequiredGlobalKey));
            // Each scorpion needs the previous one killed: for i = 1, spawner 26708 is brown and
            // requires killed_scorpionred; for i = 8, 26701 is black and requires
            // killed_scorpionwhite. Red at 26709 and the boss at 26700 are checked above.
            string[] chain = { "red", "brown", "green", "blue", "pink", "purple", "yellow", "white", "black" };
            for (int i = 1; i < chain.Length; i++)
            {
                // ToLower makes the prefab comparison ignore case.
                Assert.Equal($"scorpion{chain[i]}_sm", spawners[26709 - i].PrefabName.ToLower());
                Assert.Equal($"killed_scorpion{chain[i - 1]}", spawners[26709 - i].ConditionRequiredGlobalKey);
            }
        }

        [Theory]
        [InlineData("Russian", "enemy_scorpionboss_sm", "Саркот")]
        [InlineData("Turkish", "enemy_scorpion_sm", "Akrep")]
        [InlineData("French", "enemy_scorpion_sm", "Skorpion")]
        public void SetupLanguageAddsTheWordsOfThatLanguageOrGerman(string language, string word, string text)
        {
            // In the stub SetupLanguage only clears the table and Translate returns "[word]" for a
            // missing key, so the expected text can only come from the plug-in's patch on
            // SetupLanguage.
            var localization = new Localization();

            localization.SetupLanguage(language);

            Assert.Equal(text, localization.Translate(word));
        }
    }
}
