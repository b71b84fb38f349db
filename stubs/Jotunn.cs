// Working replacement for the Jotunn modding library: the entities, configs and managers that the plug-in uses.
// Each manager keeps what was added to it; the host raises the events that the game's start and a world's load raise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jotunn.Configs;
using Jotunn.Entities;
using UnityEngine;

namespace Jotunn
{
    public class Main
    {
        public const string ModGuid = "com.jotunn.jotunn";
    }
}

namespace Jotunn.Utils
{
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        Minor
    }

    public class NetworkCompatibilityAttribute : Attribute
    {
        public NetworkCompatibilityAttribute(CompatibilityLevel enforceModOnClients, VersionStrictness enforceSameVersion)
        {
        }
    }

    public static class AssetUtils
    {
        public static AssetBundle LoadAssetBundleFromResources(string bundleName, Assembly resourceAssembly)
        {
            string resourceName = resourceAssembly.GetManifestResourceNames().First(name => name.EndsWith(bundleName));
            return AssetBundle.LoadFromStream(resourceAssembly.GetManifestResourceStream(resourceName));
        }
    }
}

namespace Jotunn.Configs
{
    public record DropConfig
    {
        public string Item { get; set; }
        public int MinAmount { get; set; }
        public int MaxAmount { get; set; }
        public float Chance { get; set; }
    }

    public class CreatureConfig
    {
        public DropConfig[] DropConfigs { get; set; }
    }

    public record LocationConfig
    {
        public Heightmap.Biome Biome { get; set; }
        public int Quantity { get; set; }
        public bool Priotized { get; set; }
        public float ExteriorRadius { get; set; }
        public float MinAltitude { get; set; }
        public bool ClearArea { get; set; }
        public float MinDistanceFromSimilar { get; set; }
    }
}

namespace Jotunn.Entities
{
    public class CustomItem
    {
        /// <summary>
        /// fixReference is ignored here and in the other Custom constructors, while in Jotunn true
        /// has mock references in the prefab swapped for the game's real objects.
        /// </summary>
        public CustomItem(GameObject gameObject, bool fixReference)
        {
            ItemPrefab = gameObject ?? throw new ArgumentNullException(nameof(gameObject));
        }

        public GameObject ItemPrefab { get; }
    }

    public class CustomPrefab
    {
        public CustomPrefab(GameObject prefab, bool fixReference)
        {
            Prefab = prefab ?? throw new ArgumentNullException(nameof(prefab));
        }

        public GameObject Prefab { get; }
    }

    public class CustomCreature
    {
        public CustomCreature(GameObject creaturePrefab, bool fixReference, CreatureConfig creatureConfig)
        {
            Prefab = creaturePrefab ?? throw new ArgumentNullException(nameof(creaturePrefab));
            Config = creatureConfig;
        }

        public GameObject Prefab { get; }

        public CreatureConfig Config { get; }
    }

    public class CustomLocation
    {
        public CustomLocation(GameObject exteriorPrefab, bool fixReference, LocationConfig locationConfig)
        {
            Prefab = exteriorPrefab ?? throw new ArgumentNullException(nameof(exteriorPrefab));
            Config = locationConfig;
        }

        public GameObject Prefab { get; }

        public LocationConfig Config { get; }
    }
}

namespace Jotunn.Managers
{
    public class ItemManager
    {
        public static ItemManager Instance { get; } = new ItemManager();

        public List<CustomItem> Items { get; } = new List<CustomItem>();

        public void AddItem(CustomItem customItem)
        {
            Items.Add(customItem);
        }
    }

    public class PrefabManager
    {
        public static PrefabManager Instance { get; } = new PrefabManager();

        public static event Action OnVanillaPrefabsAvailable;

        public static void RaiseOnVanillaPrefabsAvailable()
        {
            OnVanillaPrefabsAvailable?.Invoke();
        }

        public List<CustomPrefab> Prefabs { get; } = new List<CustomPrefab>();

        public void AddPrefab(CustomPrefab customPrefab)
        {
            Prefabs.Add(customPrefab);
        }

        public static class Cache
        {
            public static T GetPrefab<T>(string name) where T : UnityEngine.Object
            {
                // Only the custom prefabs added here are searched, and only GameObjects come back,
                // while Jotunn's cache looks up every loaded object of type T by name.
                return Instance.Prefabs.Select(custom => custom.Prefab).FirstOrDefault(prefab => prefab.name == name) as T;
            }
        }
    }

    public class CreatureManager
    {
        public static CreatureManager Instance { get; } = new CreatureManager();

        public List<CustomCreature> Creatures { get; } = new List<CustomCreature>();

        public void AddCreature(CustomCreature customCreature)
        {
            Creatures.Add(customCreature);
        }
    }

    public class ZoneManager
    {
        public static ZoneManager Instance { get; } = new ZoneManager();

        public static event Action OnVanillaLocationsAvailable;

        public static void RaiseOnVanillaLocationsAvailable()
        {
            OnVanillaLocationsAvailable?.Invoke();
        }

        public List<CustomLocation> Locations { get; } = new List<CustomLocation>();

        public GameObject CreateLocationContainer(GameObject gameObject)
        {
            // Returns a new empty GameObject that has only the given name, whereas Jotunn gives a
            // copy of the object, components and children included, held under a disabled
            // container.
            return new GameObject(gameObject.name);
        }

        public void AddCustomLocation(CustomLocation customLocation)
        {
            Locations.Add(customLocation);
        }
    }
}
