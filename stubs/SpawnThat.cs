// Working replacement for SpawnThat's configuration API: the world spawner builders that a mod configures when a world is entered.
using System;
using System.Collections.Generic;

namespace SpawnThat.Spawners
{
    public interface ISpawnerConfigurationCollection
    {
        WorldSpawnBuilder ConfigureWorldSpawner(int id);
    }

    public class SpawnerConfigurationCollection : ISpawnerConfigurationCollection
    {
        public Dictionary<int, WorldSpawnBuilder> WorldSpawners { get; } = new Dictionary<int, WorldSpawnBuilder>();

        public WorldSpawnBuilder ConfigureWorldSpawner(int id)
        {
            if (!WorldSpawners.TryGetValue(id, out WorldSpawnBuilder builder))
            {
                builder = WorldSpawners[id] = new WorldSpawnBuilder(id);
            }
            return builder;
        }
    }

    public static class SpawnerConfigurationManager
    {
        public static event Action<ISpawnerConfigurationCollection> OnConfigure;

        public static SpawnerConfigurationCollection RaiseOnConfigure()
        {
            var collection = new SpawnerConfigurationCollection();
            OnConfigure?.Invoke(collection);
            return collection;
        }
    }

    public record WorldSpawnBuilder(int Id)
    {
        public string PrefabName { get; private set; }
        public string TemplateName { get; private set; }
        public Heightmap.Biome ConditionBiomes { get; private set; }
        public float SpawnChance { get; private set; }
        public TimeSpan SpawnInterval { get; private set; }
        public int PackSizeMin { get; private set; }
        public int PackSizeMax { get; private set; }
        public int MaxSpawned { get; private set; }
        public float ConditionAltitudeMin { get; private set; }
        public string ConditionRequiredGlobalKey { get; private set; }
        public float MinDistanceToOther { get; private set; }

        public WorldSpawnBuilder SetPrefabName(string prefabName) { PrefabName = prefabName; return this; }
        public WorldSpawnBuilder SetTemplateName(string templateName) { TemplateName = templateName; return this; }
        public WorldSpawnBuilder SetConditionBiomes(Heightmap.Biome biomes) { ConditionBiomes = biomes; return this; }
        public WorldSpawnBuilder SetSpawnChance(float spawnChance) { SpawnChance = spawnChance; return this; }
        public WorldSpawnBuilder SetSpawnInterval(TimeSpan spawnInterval) { SpawnInterval = spawnInterval; return this; }
        public WorldSpawnBuilder SetPackSizeMin(int packSizeMin) { PackSizeMin = packSizeMin; return this; }
        public WorldSpawnBuilder SetPackSizeMax(int packSizeMax) { PackSizeMax = packSizeMax; return this; }
        public WorldSpawnBuilder SetMaxSpawned(int maxSpawned) { MaxSpawned = maxSpawned; return this; }
        public WorldSpawnBuilder SetConditionAltitudeMin(float altitude) { ConditionAltitudeMin = altitude; return this; }
        public WorldSpawnBuilder SetConditionRequiredGlobalKey(string globalKey) { ConditionRequiredGlobalKey = globalKey; return this; }
        public WorldSpawnBuilder SetMinDistanceToOther(float distance) { MinDistanceToOther = distance; return this; }
    }
}
