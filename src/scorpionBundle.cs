/*
 * Registers a family of scorpion creatures with the game through Jotunn and SpawnThat when the
 * plugin starts. Awake loads an embedded asset bundle and copies trophies, attack items, sound and
 * effect prefabs, a location spawner and ten creature prefabs into static fields. It then
 * registers the creatures, with coin and trophy drops, from those fields, so asset loading has to
 * run before any of the registering steps. Two callbacks run later: one routes the scorpion sound
 * prefabs to the game's ambient mixer once vanilla prefabs exist, and the other loads a second
 * bundle and places a boss location in the Mistlands. A SpawnThat hook adds world spawners that
 * unlock one colour after another through global keys, ending with the boss in the Ash Lands.
 */
using System;
using System.Reflection;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Audio;
using Jotunn;
using Jotunn.Entities;
using Jotunn.Managers;
using Jotunn.Configs;
using Jotunn.Utils;
using static Heightmap;
using SpawnThat.Spawners;

namespace SkitteringMadness
{
    /// <summary>
    /// The network attribute makes Jotunn require the plugin on every peer and compare versions
    /// down to the minor part. So 0.1.1 and 0.1.5 would be accepted together, but 0.1.1 and 0.2.0
    /// would not. The dependency attribute makes BepInEx load Jotunn first and refuse to load this
    /// plugin without it.
    /// </summary>
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.Minor)]
	[BepInDependency(Jotunn.Main.ModGuid, BepInDependency.DependencyFlags.HardDependency)]
	internal class scorpionBundle : BaseUnityPlugin
    {
        /// <summary>
        /// Also used as the Harmony instance id in Awake, so patches made here can be told apart
        /// from other plugins' patches.
        /// </summary>
        public const string PluginGUID = "cynerel.SkitteringMadness";

        public const string PluginName = "SkitteringMadness";

        /// <summary>
        /// Compared between peers by the network compatibility check above, so a change to the
        /// minor part splits clients from servers that still run the old value.
        /// </summary>
        public const string PluginVersion = "0.1.1";

        /// <summary>
        /// Live creature prefabs, filled in LoadAssets and handed to CreatureManager in
        /// AddScorpions. The numbers follow the load order Black, Blue, Brown, Green, Pink, Purple,
        /// Red, White, Yellow. They do not follow the trophy numbering, which starts at Red.
        /// </summary>
        public static GameObject Scorpion1;
        public static GameObject Scorpion2;
        public static GameObject Scorpion3;
        public static GameObject Scorpion4;
        public static GameObject Scorpion5;
        public static GameObject Scorpion6;
        public static GameObject Scorpion7;
        public static GameObject Scorpion8;
        public static GameObject Scorpion9;
        public static GameObject ScorpionBoss;

        /// <summary>
        /// The _RD_SM prefabs. They are registered as plain prefabs with reference fixing on, so
        /// Jotunn swaps any mock references inside them for the matching vanilla assets.
        /// </summary>
        public static GameObject Scorpion1RD;
        public static GameObject Scorpion2RD;
        public static GameObject Scorpion3RD;
        public static GameObject Scorpion4RD;
        public static GameObject Scorpion5RD;
        public static GameObject Scorpion6RD;
        public static GameObject Scorpion7RD;
        public static GameObject Scorpion8RD;
        public static GameObject Scorpion9RD;
        public static GameObject ScorpionBossRD;

        /// <summary>
        /// Sound prefabs registered in LoadAssets. FixSFX later looks the same names up again by
        /// string, so renaming an asset means changing both places.
        /// </summary>
        public static GameObject SFX1;
        public static GameObject SFX2;
        public static GameObject SFX3;
        public static GameObject SFX4;
        public static GameObject SFX5;
        public static GameObject SFX6;
        public static bool isModded = true;

        /// <summary>
        /// Effect prefabs registered in LoadAssets without reference fixing. They are kept only as
        /// fields and are not read again in this class.
        /// </summary>
        public static GameObject VFX1;
        public static GameObject VFX2;
        public static GameObject VFX3;
        public static GameObject VFX4;
        public static GameObject VFX5;

        /// <summary>
        /// Attack prefabs registered through ItemManager as items. The letters after A group them
        /// into four sets of three, plus the boss's six attacks and its two helper prefabs.
        /// </summary>
        public static GameObject ScorpionA1;
        public static GameObject ScorpionA2;
        public static GameObject ScorpionA3;
        public static GameObject ScorpionA1M;
        public static GameObject ScorpionA2M;
        public static GameObject ScorpionA3M;
        public static GameObject ScorpionA1DN;
        public static GameObject ScorpionA2DN;
        public static GameObject ScorpionA3DN;
        public static GameObject ScorpionA1AL;
        public static GameObject ScorpionA2AL;
        public static GameObject ScorpionA3AL;
        public static GameObject ScorpionBossA1;
        public static GameObject ScorpionBossA2;
        public static GameObject ScorpionBossA3;
        public static GameObject ScorpionBossA4;
        public static GameObject ScorpionBossA5;
        public static GameObject ScorpionBossA6;
        public static GameObject ScorpionBossA1U;
        public static GameObject ScorpionBossA2U;
        /// <summary>
        /// Trophy1 holds the red trophy, while Scorpion1 holds the black scorpion. The drop tables
        /// in AddScorpions name trophies by prefab string rather than by field, so this numbering
        /// has no effect on which trophy a creature drops.
        /// </summary>
        public static GameObject Trophy1;
        public static GameObject Trophy2;
        public static GameObject Trophy3;
        public static GameObject Trophy4;
        public static GameObject Trophy5;
        public static GameObject Trophy6;
        public static GameObject Trophy7;
        public static GameObject Trophy8;
        public static GameObject Trophy9;
        public static GameObject Trophy10;
        /// <summary>
        /// Unloaded with Unload(false) at the end of LoadAssets. Objects already loaded from it
        /// stay valid, but no further LoadAsset call can be made on it afterwards.
        /// </summary>
        public AssetBundle ScorpionBundle;
        /// <summary>
        /// Loaded and unloaded inside AddLocations only, each time that callback runs.
        /// </summary>
        public AssetBundle ScorpionLocBundle;
        /// <summary>
        /// Set in LoadAssets and read in AddSpawners, which is why Awake runs LoadAssets first. If
        /// loading stops early this stays null, and AddSpawners logs the resulting exception.
        /// </summary>
        public static GameObject LocSpawner;

        /// <summary>
        /// Keeps the Harmony instance that holds every patch applied in Awake.
        /// </summary>
        private Harmony _harmony;
        /// <summary>
        /// Static copy of the plugin logger, so the static spawner methods can log without an
        /// instance.
        /// </summary>
        internal static BepInEx.Logging.ManualLogSource Log;
        private void Awake()
        {
            // Assigned before the SpawnThat hook is subscribed, because ConfigureWorldSpawner
            // writes its errors through Log.
            Log = Logger;

            // Applies every Harmony-annotated patch class found in this assembly, under the plugin
            // GUID as owner id.
            _harmony = Harmony.CreateAndPatchAll(Assembly.GetExecutingAssembly(), PluginGUID);

            // Order matters here. LoadBundle must set ScorpionBundle before LoadAssets reads from
            // it. LoadAssets must fill LocSpawner and the creature fields before AddSpawners and
            // AddScorpions hand them to Jotunn.
            LoadBundle();
            LoadAssets();
            AddSpawners();
            AddScorpions();
            // These two run later, when Jotunn raises each event. At that point vanilla prefabs
            // and vanilla locations exist, so FixSFX can reach the game's AudioMan and
            // AddLocations can register locations.
            PrefabManager.OnVanillaPrefabsAvailable += FixSFX;
            ZoneManager.OnVanillaLocationsAvailable += AddLocations;

            try
            {
                // An exception from subscribing is written to the console, and Awake finishes
                // without spawners.
                SpawnerConfigurationManager.OnConfigure += ConfigureBiomeSpawners;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        public void LoadBundle()
        {
            // Reads the bundle stored as an embedded resource named "scorpions" in this plugin's
            // own assembly.
            ScorpionBundle = AssetUtils.LoadAssetBundleFromResources("scorpions", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Every load-and-register step shares one try block, so the first failure stops all later
        /// ones and leaves their fields null. The finally block unloads the bundle whether or not
        /// loading succeeded.
        /// </summary>
        private void LoadAssets()
		{
            try{
            // Loaded first so that AddSpawners, which runs right after LoadAssets, has a prefab to
            // register.
            LocSpawner = ScorpionBundle.LoadAsset<GameObject>("Spawner_Scorpion_SM");
            Trophy1 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionRed_SM");
            // Each trophy is registered as an item without reference fixing, using the same prefab
            // name that the drop tables in AddScorpions ask for.
            CustomItem Trophy1a = new CustomItem(Trophy1, false);
            ItemManager.Instance.AddItem(Trophy1a);
            Trophy2 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionBrown_SM");
            CustomItem Trophy2a = new CustomItem(Trophy2, false);
            ItemManager.Instance.AddItem(Trophy2a);
            Trophy3 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionGreen_SM");
            CustomItem Trophy3a = new CustomItem(Trophy3, false);
            ItemManager.Instance.AddItem(Trophy3a);
            Trophy4 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionBlue_SM");
            CustomItem Trophy4a = new CustomItem(Trophy4, false);
            ItemManager.Instance.AddItem(Trophy4a);
            Trophy5 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionPink_SM");
            CustomItem Trophy5a = new CustomItem(Trophy5, false);
            ItemManager.Instance.AddItem(Trophy5a);
            Trophy6 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionPurple_SM");
            CustomItem Trophy6a = new CustomItem(Trophy6, false);
            ItemManager.Instance.AddItem(Trophy6a);
            Trophy7 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionWhite_SM");
            CustomItem Trophy7a = new CustomItem(Trophy7, false);
            ItemManager.Instance.AddItem(Trophy7a);
            Trophy8 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionYellow_SM");
            CustomItem Trophy8a = new CustomItem(Trophy8, false);
            ItemManager.Instance.AddItem(Trophy8a);
            Trophy9 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionBlack_SM");
            CustomItem Trophy9a = new CustomItem(Trophy9, false);
            ItemManager.Instance.AddItem(Trophy9a);
            Trophy10 = ScorpionBundle.LoadAsset<GameObject>("Trophy_ScorpionBoss_SM");
            CustomItem Trophy10a = new CustomItem(Trophy10, false);
            ItemManager.Instance.AddItem(Trophy10a);
            // The creature prefabs are only loaded here. They are registered later in
            // AddScorpions, together with their drop tables.
            Scorpion1 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBlack_SM");
            Scorpion2 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBlue_SM");
            Scorpion3 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBrown_SM");
            Scorpion4 = ScorpionBundle.LoadAsset<GameObject>("ScorpionGreen_SM");
            Scorpion5 = ScorpionBundle.LoadAsset<GameObject>("ScorpionPink_SM");
            Scorpion6 = ScorpionBundle.LoadAsset<GameObject>("ScorpionPurple_SM");
            Scorpion7 = ScorpionBundle.LoadAsset<GameObject>("ScorpionRed_SM");
            Scorpion8 = ScorpionBundle.LoadAsset<GameObject>("ScorpionWhite_SM");
            Scorpion9 = ScorpionBundle.LoadAsset<GameObject>("ScorpionYellow_SM");
            ScorpionBoss = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_SM");

            Scorpion1RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionBlack_RD_SM");
            // The second argument, true, turns on Jotunn's mock reference fixing for each _RD_SM
            // prefab. The other prefabs in this method pass false.
            CustomPrefab Scorpion1a = new CustomPrefab(Scorpion1RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion1a);
            Scorpion2RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionBlue_RD_SM");
            CustomPrefab Scorpion2a = new CustomPrefab(Scorpion2RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion2a);
            Scorpion3RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionBrown_RD_SM");
            CustomPrefab Scorpion3a = new CustomPrefab(Scorpion3RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion3a);
            Scorpion4RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionGreen_RD_SM");
            CustomPrefab Scorpion4a = new CustomPrefab(Scorpion4RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion4a);
            Scorpion5RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionPink_RD_SM");
            CustomPrefab Scorpion5a = new CustomPrefab(Scorpion5RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion5a);
            Scorpion6RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionPurple_RD_SM");
            CustomPrefab Scorpion6a = new CustomPrefab(Scorpion6RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion6a);
            Scorpion7RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionRed_RD_SM");
            CustomPrefab Scorpion7a = new CustomPrefab(Scorpion7RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion7a);
            Scorpion8RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionWhite_RD_SM");
            CustomPrefab Scorpion8a = new CustomPrefab(Scorpion8RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion8a);
            Scorpion9RD = ScorpionBundle.LoadAsset<GameObject>("ScorpionYellow_RD_SM");
            CustomPrefab Scorpion9a = new CustomPrefab(Scorpion9RD, true);
            PrefabManager.Instance.AddPrefab(Scorpion9a);
            ScorpionBossRD = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_RD_SM");
            CustomPrefab ScorpionBossa = new CustomPrefab(ScorpionBossRD, true);
            PrefabManager.Instance.AddPrefab(ScorpionBossa);

            // The sound prefabs are registered as they come from the bundle. Their audio output is
            // reassigned afterwards by FixSFX.
            SFX1 = ScorpionBundle.LoadAsset<GameObject>("SFX_ScorpionAlert_SM");
            CustomPrefab s1 = new CustomPrefab(SFX1, false);
            PrefabManager.Instance.AddPrefab(s1);
            SFX2 = ScorpionBundle.LoadAsset<GameObject>("SFX_ScorpionAttack1_SM");
            CustomPrefab s2 = new CustomPrefab(SFX2, false);
            PrefabManager.Instance.AddPrefab(s2);
            SFX3 = ScorpionBundle.LoadAsset<GameObject>("SFX_ScorpionDeath_SM");
            CustomPrefab s3 = new CustomPrefab(SFX3, false);
            PrefabManager.Instance.AddPrefab(s3);
            SFX4 = ScorpionBundle.LoadAsset<GameObject>("SFX_ScorpionHit_SM");
            CustomPrefab s4 = new CustomPrefab(SFX4, false);
            PrefabManager.Instance.AddPrefab(s4);
            SFX5 = ScorpionBundle.LoadAsset<GameObject>("SFX_ScorpionIdle_SM");
            CustomPrefab s5 = new CustomPrefab(SFX5, false);
            PrefabManager.Instance.AddPrefab(s5);
            SFX6 = ScorpionBundle.LoadAsset<GameObject>("SFX_BossAttackSpawn_SM");
            CustomPrefab s6 = new CustomPrefab(SFX6, false);
            PrefabManager.Instance.AddPrefab(s6);

            VFX1 = ScorpionBundle.LoadAsset<GameObject>("FX_Backstab_SM");
            CustomPrefab f1 = new CustomPrefab(VFX1, false);
            PrefabManager.Instance.AddPrefab(f1);
            VFX2 = ScorpionBundle.LoadAsset<GameObject>("FX_Crit_SM");
            CustomPrefab f2 = new CustomPrefab(VFX2, false);
            PrefabManager.Instance.AddPrefab(f2);
            VFX3 = ScorpionBundle.LoadAsset<GameObject>("VFX_GetHit_SM");
            CustomPrefab f3 = new CustomPrefab(VFX3, false);
            PrefabManager.Instance.AddPrefab(f3);
            VFX4 = ScorpionBundle.LoadAsset<GameObject>("VFX_SpawnArrive_SM");
            CustomPrefab f4 = new CustomPrefab(VFX4, false);
            PrefabManager.Instance.AddPrefab(f4);
            VFX5 = ScorpionBundle.LoadAsset<GameObject>("VFX_HitSparks_SM");
            CustomPrefab f5 = new CustomPrefab(VFX5, false);
            PrefabManager.Instance.AddPrefab(f5);

            // Each normal attack set has three parts: two swings and a sting, each registered as
            // an item so it ends up in the item database.
            ScorpionA1 = ScorpionBundle.LoadAsset<GameObject>("Scorpion_Attack1_SM");
            CustomItem scorpionA1a = new CustomItem(ScorpionA1, false);
            ItemManager.Instance.AddItem(scorpionA1a);
            ScorpionA2 = ScorpionBundle.LoadAsset<GameObject>("Scorpion_Attack2_SM");
            CustomItem scorpionA2a = new CustomItem(ScorpionA2, false);
            ItemManager.Instance.AddItem(scorpionA2a);
            ScorpionA3 = ScorpionBundle.LoadAsset<GameObject>("Scorpion_AttackSting_SM");
            CustomItem scorpionA3a = new CustomItem(ScorpionA3, false);
            ItemManager.Instance.AddItem(scorpionA3a);
            ScorpionA1M = ScorpionBundle.LoadAsset<GameObject>("ScorpionM_Attack1_SM");
            CustomItem scorpionA1Ma = new CustomItem(ScorpionA1M, false);
            ItemManager.Instance.AddItem(scorpionA1Ma);
            ScorpionA2M = ScorpionBundle.LoadAsset<GameObject>("ScorpionM_Attack2_SM");
            CustomItem scorpionA2Ma = new CustomItem(ScorpionA2M, false);
            ItemManager.Instance.AddItem(scorpionA2Ma);
            ScorpionA3M = ScorpionBundle.LoadAsset<GameObject>("ScorpionM_AttackSting_SM");
            CustomItem scorpionA3Ma = new CustomItem(ScorpionA3M, false);
            ItemManager.Instance.AddItem(scorpionA3Ma);
            ScorpionA1DN = ScorpionBundle.LoadAsset<GameObject>("ScorpionDN_Attack1_SM");
            CustomItem scorpionA1DNa = new CustomItem(ScorpionA1DN, false);
            ItemManager.Instance.AddItem(scorpionA1DNa);
            ScorpionA2DN = ScorpionBundle.LoadAsset<GameObject>("ScorpionDN_Attack2_SM");
            CustomItem scorpionA2DNa = new CustomItem(ScorpionA2DN, false);
            ItemManager.Instance.AddItem(scorpionA2DNa);
            ScorpionA3DN = ScorpionBundle.LoadAsset<GameObject>("ScorpionDN_AttackSting_SM");
            CustomItem scorpionA3DNa = new CustomItem(ScorpionA3DN, false);
            ItemManager.Instance.AddItem(scorpionA3DNa);
            ScorpionA1AL = ScorpionBundle.LoadAsset<GameObject>("ScorpionAL_Attack1_SM");
            CustomItem scorpionA1ALa = new CustomItem(ScorpionA1AL, false);
            ItemManager.Instance.AddItem(scorpionA1ALa);
            ScorpionA2AL = ScorpionBundle.LoadAsset<GameObject>("ScorpionAL_Attack2_SM");
            CustomItem scorpionA2ALa = new CustomItem(ScorpionA2AL, false);
            ItemManager.Instance.AddItem(scorpionA2ALa);
            ScorpionA3AL = ScorpionBundle.LoadAsset<GameObject>("ScorpionAL_AttackSting_SM");
            CustomItem scorpionA3ALa = new CustomItem(ScorpionA3AL, false);
            ItemManager.Instance.AddItem(scorpionA3ALa);
            // The boss has six attack items: two swings, a sting, a combo, an area attack and a
            // spawn attack.
            ScorpionBossA1 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_Attack1_SM");
            CustomItem ScorpionBossA1a = new CustomItem(ScorpionBossA1, false);
            ItemManager.Instance.AddItem(ScorpionBossA1a);
            ScorpionBossA2 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_Attack2_SM");
            CustomItem ScorpionBossA2a = new CustomItem(ScorpionBossA2, false);
            ItemManager.Instance.AddItem(ScorpionBossA2a);
            ScorpionBossA3 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_AttackSting_SM");
            CustomItem ScorpionBossA3a = new CustomItem(ScorpionBossA3, false);
            ItemManager.Instance.AddItem(ScorpionBossA3a);
            ScorpionBossA4 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_AttackCombo_SM");
            CustomItem ScorpionBossA4a = new CustomItem(ScorpionBossA4, false);
            ItemManager.Instance.AddItem(ScorpionBossA4a);
            ScorpionBossA5 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_AttackAoE_SM");
            CustomItem ScorpionBossA5a = new CustomItem(ScorpionBossA5, false);
            ItemManager.Instance.AddItem(ScorpionBossA5a);
            ScorpionBossA6 = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_AttackSpawn_SM");
            CustomItem ScorpionBossA6a = new CustomItem(ScorpionBossA6, false);
            ItemManager.Instance.AddItem(ScorpionBossA6a);
            // These two boss helpers are registered as prefabs rather than items.
            ScorpionBossA1U = ScorpionBundle.LoadAsset<GameObject>("AoE_ScorpionBoss_SM");
            CustomPrefab ScorpionBossA1Ua = new CustomPrefab(ScorpionBossA1U, false);
            PrefabManager.Instance.AddPrefab(ScorpionBossA1Ua);
            ScorpionBossA2U = ScorpionBundle.LoadAsset<GameObject>("ScorpionBoss_Spawn_SM");
            CustomPrefab ScorpionBossA2Ua = new CustomPrefab(ScorpionBossA2U, false);
            PrefabManager.Instance.AddPrefab(ScorpionBossA2Ua);
            }
            catch (Exception ex){Logger.LogWarning($"Exception caught while adding Skittering Mandess assets: {ex}");}
            finally {ScorpionBundle.Unload(false);}
		}

        /// <summary>
        /// Builds one drop table per creature and registers each creature prefab with it. A failure
        /// is logged, and any creature after the failing one stays unregistered.
        /// </summary>
        private void AddScorpions()
        {
            try{
            // Chance is a percentage in Jotunn's DropConfig. Coins drop on every kill, with 17 to
            // 34 per drop. The trophy at 2f drops on roughly one kill in fifty. The Item strings
            // must match the registered prefab names exactly.
            var creature1 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionBlack_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            // Reference fixing is off for the creature itself, unlike the _RD_SM prefabs
            // registered earlier.
            CustomCreature scorp1 = new CustomCreature(Scorpion1, false, creature1);
            CreatureManager.Instance.AddCreature(scorp1);

            var creature2 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionBlue_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp2 = new CustomCreature(Scorpion2, false, creature2);
            CreatureManager.Instance.AddCreature(scorp2);

            var creature3 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionBrown_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp3 = new CustomCreature(Scorpion3, false, creature3);
            CreatureManager.Instance.AddCreature(scorp3);

            var creature4 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionGreen_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp4 = new CustomCreature(Scorpion4, false, creature4);
            CreatureManager.Instance.AddCreature(scorp4);

            var creature5 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionPink_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp5 = new CustomCreature(Scorpion5, false, creature5);
            CreatureManager.Instance.AddCreature(scorp5);

            var creature6 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionPurple_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp6 = new CustomCreature(Scorpion6, false, creature6);
            CreatureManager.Instance.AddCreature(scorp6);

            var creature7 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionRed_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp7 = new CustomCreature(Scorpion7, false, creature7);
            CreatureManager.Instance.AddCreature(scorp7);

            var creature8 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionWhite_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp8 = new CustomCreature(Scorpion8, false, creature8);
            CreatureManager.Instance.AddCreature(scorp8);

            var creature9 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionYellow_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 2f
            }
            }
            };

            CustomCreature scorp9 = new CustomCreature(Scorpion9, false, creature9);
            CreatureManager.Instance.AddCreature(scorp9);

            // The boss has the same coin drop as the others, but its trophy chance is 25f, about
            // one kill in four.
            var creature10 = new CreatureConfig
            {
                DropConfigs = new DropConfig[]
            {
                new DropConfig
            {
                Item = "Coins",
                MinAmount = 17,
                MaxAmount = 34,
                Chance = 100f
            },
                new DropConfig
            {
                Item = "Trophy_ScorpionBoss_SM",
                MinAmount = 1,
                MaxAmount = 1,
                Chance = 25f
            }
            }
            };

            CustomCreature boss = new CustomCreature(ScorpionBoss, false, creature10);
            CreatureManager.Instance.AddCreature(boss);}
            catch (Exception ex){Logger.LogWarning($"Exception caught while adding Skittering Madness creatures: {ex}");}
        }

        /// <summary>
        /// Runs each time Jotunn raises OnVanillaLocationsAvailable. It loads the second bundle,
        /// wraps the boss location asset in a container and registers it, then unloads the bundle.
        /// </summary>
        private void AddLocations()
		{
            // This load sits outside the try block, so a failure here is not caught by the warning
            // below.
            ScorpionLocBundle = AssetUtils.LoadAssetBundleFromResources("scorpionsloc", Assembly.GetExecutingAssembly());

            
            try{
            // CreateLocationContainer makes an inactive copy of the bundle asset. That copy is
            // still valid after the bundle is unloaded in the finally block.
            GameObject bossloc = ZoneManager.Instance.CreateLocationContainer(ScorpionLocBundle.LoadAsset<GameObject>("Loc_ScorpionBoss_SM"));

            
            // Asks for 4 boss locations in the Mistlands, placed with priority, at least 2 units
            // above sea level and at least 1000 units apart. An exterior radius of 12 is used for
            // placement, and the area is cleared. The second argument, true, turns on mock
            // reference fixing for the location.
            ZoneManager.Instance.AddCustomLocation(new CustomLocation(bossloc, true, new LocationConfig { Biome = Heightmap.Biome.Mistlands, Quantity = 4, Priotized = true, ExteriorRadius = 12f, MinAltitude = 2f, ClearArea = true, MinDistanceFromSimilar = 1000f}));
            }
            catch (Exception ex){Logger.LogWarning($"Exception caught while adding Skittering Madness Locations: {ex}");}
            finally {ScorpionLocBundle.Unload(false);}
		}

        /// <summary>
        /// Registers the location spawner prefab loaded in LoadAssets. If that load failed,
        /// LocSpawner is null and the exception is logged here.
        /// </summary>
        private void AddSpawners()
        {
            try{
            CustomPrefab spawner = new CustomPrefab(LocSpawner, false);
            PrefabManager.Instance.AddPrefab(spawner);}
            catch (Exception ex){Logger.LogWarning($"Exception caught while adding Skittering Madness spawner prefabs: {ex}");}
        }

        /// <summary>
        /// Routes each scorpion sound prefab's AudioSource into the game's ambient mixer group, so
        /// their output is mixed with the game's ambient sounds rather than through whatever group
        /// the bundle assigned. It needs AudioMan.instance, which is why it waits for the vanilla
        /// prefabs event.
        /// </summary>
        private void FixSFX()
        {
            try
            {
                // Looks up by name in Jotunn's prefab cache. A name that is not found gives null,
                // and that prefab is skipped by the checks below.
                var SFX1p = PrefabManager.Cache.GetPrefab<GameObject>("SFX_ScorpionAlert_SM");
                var SFX2p = PrefabManager.Cache.GetPrefab<GameObject>("SFX_ScorpionAttack1_SM");
                var SFX3p = PrefabManager.Cache.GetPrefab<GameObject>("SFX_ScorpionDeath_SM");
                var SFX4p = PrefabManager.Cache.GetPrefab<GameObject>("SFX_ScorpionHit_SM");
                var SFX5p = PrefabManager.Cache.GetPrefab<GameObject>("SFX_ScorpionIdle_SM");
                var SFX6p = PrefabManager.Cache.GetPrefab<GameObject>("SFX_BossAttackSpawn_SM");
                
                // Each prefab is checked on its own, so a missing one does not block the rest. A
                // found prefab without an AudioSource throws, however, and the bare catch then
                // skips every prefab after it.
                if (SFX1p != null)
                {
                    SFX1p.GetComponent<AudioSource>().outputAudioMixerGroup = AudioMan.instance.m_ambientMixer;
                }
                if (SFX2p != null)
                {
                    SFX2p.GetComponent<AudioSource>().outputAudioMixerGroup = AudioMan.instance.m_ambientMixer;
                }
                if (SFX3p != null)
                {
                    SFX3p.GetComponent<AudioSource>().outputAudioMixerGroup = AudioMan.instance.m_ambientMixer;
                }
                if (SFX4p != null)
                {
                    SFX4p.GetComponent<AudioSource>().outputAudioMixerGroup = AudioMan.instance.m_ambientMixer;
                }
                if (SFX5p != null)
                {
                    SFX5p.GetComponent<AudioSource>().outputAudioMixerGroup = AudioMan.instance.m_ambientMixer;
                }
                if (SFX6p != null)
                {
                    SFX6p.GetComponent<AudioSource>().outputAudioMixerGroup = AudioMan.instance.m_ambientMixer;
                }
            }
            catch
            {
                // The bare catch logs only this fixed text, not the exception itself.
                UnityEngine.Debug.LogWarning("Naga Tribes: SFX Fix Failed");
            }
        }

        /// <summary>
        /// SpawnThat calls this when it builds spawner configurations. It forwards to
        /// ConfigureWorldSpawner and writes the message and stack trace of any exception to the
        /// console.
        /// </summary>
        public static void ConfigureBiomeSpawners(ISpawnerConfigurationCollection config) {

            try {
            ConfigureWorldSpawner(config);
            }
            catch (Exception e) {
            Console.WriteLine($"Something went horribly wrong adding spawners for There Be Orcs: {e.Message}\nStackTrace:\n{e.StackTrace}");
            }
        }
        /// <summary>
        /// Adds ten world spawners, chained through global keys. Red requires defeated_goblinking,
        /// and each later colour requires the killed_ key of the colour before it: Red, Brown,
        /// Green, Blue, Pink, Purple, Yellow, White, Black, then the boss. Every normal tier has an
        /// 18 percent chance every 300 seconds, spawns a pack of one or two, and allows at most one
        /// spawned at a time. The shared try block means one failing call skips every spawner after
        /// it.
        /// </summary>
        private static void ConfigureWorldSpawner(ISpawnerConfigurationCollection config) {
            try{
                
            // The numeric ids go from 26709 down to 26700. Each one must stay unique among
            // SpawnThat world spawners, or one configuration would override another. Each
            // SetPrefabName must match a creature registered in AddScorpions.
            config.ConfigureWorldSpawner(26709)
            .SetPrefabName("ScorpionRed_SM")
            .SetTemplateName("Red Scorpion")
            .SetConditionBiomes(Heightmap.Biome.Meadows)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("defeated_goblinking");

            // The Brown tier waits for killed_scorpionred, so it cannot appear before a Red
            // scorpion kill has set that key.
            config.ConfigureWorldSpawner(26708)
            .SetPrefabName("ScorpionBrown_SM")
            .SetTemplateName("Brown Scorpion")
            .SetConditionBiomes(Heightmap.Biome.BlackForest)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionred");

            config.ConfigureWorldSpawner(26707)
            .SetPrefabName("ScorpionGreen_SM")
            .SetTemplateName("Green Scorpion")
            .SetConditionBiomes(Heightmap.Biome.Swamp)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionbrown");

            config.ConfigureWorldSpawner(26706)
            .SetPrefabName("ScorpionBlue_SM")
            .SetTemplateName("Blue Scorpion")
            .SetConditionBiomes(Heightmap.Biome.Mountain)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpiongreen");

            config.ConfigureWorldSpawner(26705)
            .SetPrefabName("ScorpionPink_SM")
            .SetTemplateName("Pink Scorpion")
            .SetConditionBiomes(Heightmap.Biome.Plains)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionblue");

            // Pink and Purple both spawn in the Plains. Purple waits for killed_scorpionpink, so
            // the two unlock one after the other in the same biome.
            config.ConfigureWorldSpawner(26704)
            .SetPrefabName("ScorpionPurple_SM")
            .SetTemplateName("Purple Scorpion")
            .SetConditionBiomes(Heightmap.Biome.Plains)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionpink");

            config.ConfigureWorldSpawner(26703)
            .SetPrefabName("ScorpionYellow_SM")
            .SetTemplateName("Yellow Scorpion")
            .SetConditionBiomes(Heightmap.Biome.Mistlands)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionpurple");

            config.ConfigureWorldSpawner(26702)
            .SetPrefabName("ScorpionWhite_SM")
            .SetTemplateName("White Scorpion")
            .SetConditionBiomes(Heightmap.Biome.DeepNorth)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionyellow");

            // Black spawns in the Ash Lands after killed_scorpionwhite. The boss spawner below
            // shares that biome and unlocks from this tier's key.
            config.ConfigureWorldSpawner(26701)
            .SetPrefabName("ScorpionBlack_SM")
            .SetTemplateName("Black Scorpion")
            .SetConditionBiomes(Heightmap.Biome.AshLands)
            .SetSpawnChance(18)
            .SetSpawnInterval(TimeSpan.FromSeconds(300))
            .SetPackSizeMin(1)
            .SetPackSizeMax(2)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetConditionRequiredGlobalKey("killed_scorpionwhite");

            // The boss spawns with a 100 percent chance, but only once every 14400 seconds (four
            // hours), in a pack of exactly one with at most one alive. It also requires at least
            // 1250 units to any other creature, and it unlocks once killed_scorpionblack is set.
            config.ConfigureWorldSpawner(26700)
            .SetPrefabName("ScorpionBoss_SM")
            .SetTemplateName("Sarkoth")
            .SetConditionBiomes(Heightmap.Biome.AshLands)
            .SetSpawnChance(100)
            .SetSpawnInterval(TimeSpan.FromSeconds(14400))
            .SetPackSizeMin(1)
            .SetPackSizeMax(1)
            .SetMaxSpawned(1)
            .SetConditionAltitudeMin(1)
            .SetMinDistanceToOther(1250)
            .SetConditionRequiredGlobalKey("killed_scorpionblack");
                
                
            } catch (Exception ex){Log.LogError(ex);} 
            }
    }
}
