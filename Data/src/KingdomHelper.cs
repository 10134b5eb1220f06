/*
 * Builds per-skin map grids from binary configs that must already be preloaded. PreloadResources
 * is a coroutine that must finish first. It loads the config of every kingdom's skin plus the two
 * atlas configs, then the atlas textures numbered from the atlas_sizes config. GetKingdom resolves
 * a kingdom id to its skin id and parses that skin's config once. Kingdoms with the same skin
 * share one cached KingdomInfo. ClearCache empties the parsed cache and both preload dictionaries.
 */
using static Bundles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingdomHelper
{
    public const string CONFIGS_PREFIX = "resources/world_maps/";
    public const string TETURES_PREFIX = "resources/world_maps/atlases/";
    public const string ATLAS_SIZES_CONFIG = "resources/world_maps/atlas_sizes";
    public const string ATLAS_CONFIG = "resources/world_maps/config_atlases";

    /// <summary>
    /// Keyed by skin id, not kingdom id. A null from Load is cached too, and stays until
    /// ClearCache.
    /// </summary>
    private static readonly Dictionary<int, KingdomInfo> cache = new Dictionary<int, KingdomInfo>();
    public static Dictionary<string, TextAsset> preloadedConfigs = new Dictionary<string, TextAsset>();
    public static Dictionary<string, Texture2D> preloadedTextures = new Dictionary<string, Texture2D>();

    public static KingdomInfo GetKingdom(int kingdomId)
    {
        int skinId = Core.Game.KingdomManager.KingdomsById[kingdomId].SkinId;
        KingdomInfo map;
        if (cache.TryGetValue(skinId, out map))
            return map;
        map = KingdomInfo.Load(skinId);
        cache.Add(skinId, map);
        return map;
    }

    public static void ClearCache()
    {
        cache.Clear();
        preloadedConfigs.Clear();
        preloadedTextures.Clear();
    }

    public static IEnumerator PreloadResources()
    {
        // The order matters: PreloadTextures reads the atlas_sizes config that PreloadConfigs
        // stores.
        yield return PreloadConfigs();
        yield return PreloadTextures();
    }

    private static IEnumerator PreloadTextures()
    {
        TextAsset conf = null;
        // If atlas_sizes is absent or null, no textures are preloaded.
        if (preloadedConfigs.TryGetValue(ATLAS_SIZES_CONFIG, out conf))
        {
            if (conf != null)
            {
                HashSet<string> texturesToPreload = new HashSet<string>();
                string key = String.Empty;
                // Each 8 bytes of atlas_sizes counts as one texture, and keys start at 1. For
                // example, 24 bytes gives keys ending in 1, 2 and 3.
                int textureId = conf.bytes.Length / 8;
                for (int i = 1; i <= textureId; i++)
                {
                    key = TETURES_PREFIX + i.ToString();
                    if (!preloadedTextures.ContainsKey(key))
                        texturesToPreload.Add(key);
                }
                yield return PreloadTextures(texturesToPreload, preloadedTextures);
            }
        }

    }
    private static IEnumerator PreloadConfigs()
    {
        HashSet<string> configsToPreload = new HashSet<string>();

        string key = String.Empty;
        foreach (var kvp in Core.Game.KingdomManager.KingdomsById)
        {
            key = CONFIGS_PREFIX + kvp.Value.SkinId.ToString();
            if(!preloadedConfigs.ContainsKey(key))
                configsToPreload.Add(key);
        }

        if(!preloadedConfigs.ContainsKey(ATLAS_SIZES_CONFIG))
            configsToPreload.Add(ATLAS_SIZES_CONFIG);
        if(!preloadedConfigs.ContainsKey(ATLAS_CONFIG))
            configsToPreload.Add(ATLAS_CONFIG);

        yield return PreloadConfigs(configsToPreload, preloadedConfigs);
    }

    private static IEnumerator PreloadTextures(IEnumerable<string> request, Dictionary<string, Texture2D> destination)
    {
        // Each callback decrements the counter, and the loop below yields a frame at a time until
        // every requested load has called back. The callback writes straight into
        // preloadedTextures.
        int pending = 0;
        foreach (string loc in request)
        {
            pending++;
            Textures.LoadAssetAsync(loc, (Texture2D config) =>
            {
                pending--;
                preloadedTextures.Add(loc, config);
                Textures.UnloadAsset(loc, false);
            });
        }
        while (pending > 0)
            yield return null;
    }

    private static IEnumerator PreloadConfigs(IEnumerable<string> request, Dictionary<string, TextAsset> destination)
    {
        // Same counting scheme as the texture version. Results go straight into preloadedConfigs.
        int pending = 0;
        foreach(string loc in request)
        {
            pending++;
            Configs.LoadAssetAsync(loc, (TextAsset config) =>
            {
                pending--;
                preloadedConfigs.Add(loc, config);
                Configs.UnloadAsset(loc, false);
            });
        }
        while (pending > 0)
            yield return null;
    }

    public class KingdomInfo
    {
        /// <summary>
        /// Background is 128x128 shorts (32,768 bytes). Foreground and decor are 512x1024 shorts
        /// (1,048,576 bytes each). CellType is 512x1024 bytes (524,288). The total is 2,654,208
        /// bytes.
        /// </summary>
        private const int KINGDOM_INFO_SIZE = 128 * 128 * 2
                                             + 512 * 1024 * 2
                                             + 512 * 1024 * 2
                                             + 512 * 1024;
        public short[,] backgroud = new short[128, 128];
        public byte[,] cellType = new byte[512, 1024];
        public short[,] foreground = new short[512, 1024];
        public short[,] decor = new short[512, 1024];

        public static KingdomInfo Load(int skinId)
        {
            KingdomInfo result = new KingdomInfo();
            TextAsset config = null;
            preloadedConfigs.TryGetValue(CONFIGS_PREFIX + skinId.ToString(), out config);
            // Returns null when the skin's config was not preloaded or is shorter than the layout.
            // Bytes past the layout are ignored.
            if (config == null)
                return null;
            byte[] data = config.bytes;
            if (data.Length < KINGDOM_INFO_SIZE)
                return null;
            // The file order is background, foreground, decor, cellType, which is not the field
            // order. Foreground starts at byte 32,768, decor at 1,081,344 and cellType at
            // 2,129,920. The raw bytes fill each array in row-major order using the platform's
            // byte order.
            Buffer.BlockCopy(data, 0, result.backgroud, 0, 128 * 128 * 2);
            Buffer.BlockCopy(data, 128 * 128 * 2, result.foreground, 0, 512 * 1024 * 2);
            Buffer.BlockCopy(data, 128 * 128 * 2 + 512 * 1024 * 2, result.decor, 0, 512 * 1024 * 2);
            Buffer.BlockCopy(data, 128 * 128 * 2 + 512 * 1024 * 2 + 512 * 1024 * 2, result.cellType, 0, 512 * 1024);
            return result;
        }
    }
}
