/*
 * Looks up sprite regions in texture atlases from two preloaded binary configs. LoadInfo calls
 * Init lazily and reads a fixed-size record for the requested index. It resolves that record's
 * atlas texture and pixel size through static caches, then returns a TextureInfo with offsets, UV
 * size, cell counts and a scale. All caches are static, so callers share the results until
 * ClearCache.
 */
using System.Collections.Generic;

using System;
using UnityEngine;

public class AtlasHelper
{
	
	public class AtlasInfo
	{
		public int Width;
		public int Height;

		/// <summary>
		/// With a known atlas size, the scale is the UV size times atlas pixels over 256: a
		/// 512-wide atlas with Width 0.25 gives 512/256*0.25 = 0.5. With no size entry, the scale
		/// falls back to the cell counts.
		/// </summary>
		public Vector2 GetRelativeSize(TextureInfo textureinfo)
		{
			if(Width > 0 && Height > 0)
				return new Vector2(Width/256f * textureinfo.Width, Height/256f * textureinfo.Height);

			return new Vector2(textureinfo.sizeX, textureinfo.sizeY);
		}
	}
	
	/// <summary>
	/// Each record holds a ushort atlas index at bytes 0-1, the two cell-count bytes at 2 and 3,
	/// then four floats at 4, 8, 12 and 16.
	/// </summary>
	private const int TEXTURE_INFO_SIZE = 20;
	private static Dictionary<int, AtlasInfo> loadedAtlasSizes = new Dictionary<int, AtlasInfo>();
	private static Dictionary<int, Texture2D> loadedAtlasesCache = new Dictionary<int, Texture2D>();

	private static Dictionary<int, TextureInfo> cache = new Dictionary<int, TextureInfo>();
	private static byte[] atlasConfig = null;
	private static byte[] atlasSizes = null;

	public static void Init()
	{
		//load atlas config from embedded dictionary
		TextAsset asset = null;
		KingdomHelper.preloadedConfigs.TryGetValue("resources/world_maps/config_atlases", out asset);
		// Missing assets become empty arrays, so atlasConfig is non-null afterwards and LoadInfo
		// does not call Init again.
		atlasConfig = asset == null ? new byte[0] : asset.bytes;

		TextAsset assetS = null;
		KingdomHelper.preloadedConfigs.TryGetValue("resources/world_maps/atlas_sizes", out assetS);
		atlasSizes = assetS == null ? new byte[0] : assetS.bytes;
	}

	public static TextureInfo LoadInfo(int index)
	{
		if (atlasConfig == null)
			Init();

		TextureInfo texture = null;
		if (cache.TryGetValue(index, out texture))
			return texture;

		var offset = TEXTURE_INFO_SIZE * index;
		// A negative or out-of-range index caches null, so repeated calls get null from the cache
		// without rereading the bytes.
		if (atlasConfig.Length - offset < TEXTURE_INFO_SIZE || offset < 0)
		{
			cache.Add(index, null);
			return null;
		}

		int atlasIndex = BitConverter.ToUInt16(atlasConfig, offset);

		// load atlas from embedded dictionary and cache it
		Texture2D atlasTexture = null;
		if (!loadedAtlasesCache.TryGetValue(atlasIndex, out atlasTexture))
		{
			string path = "resources/world_maps/atlases/" + atlasIndex;
			KingdomHelper.preloadedTextures.TryGetValue(path, out atlasTexture);
			loadedAtlasesCache.Add(atlasIndex, atlasTexture);
		}

		AtlasInfo sizes = null;
		if (!loadedAtlasSizes.TryGetValue(atlasIndex, out sizes))
		{
			int width = 0, height = 0;
			// Size entries start at atlas index 1, so index 0 or a table that is too short leaves
			// width and height at 0.
			int offsetS = (atlasIndex - 1) * 8; //2 ints x 4 bytes
			if (atlasSizes != null && offsetS >= 0 && atlasSizes.Length >= offsetS + 8)
			{
				width = BitConverter.ToInt32(atlasSizes, offsetS);
				height = BitConverter.ToInt32(atlasSizes, offsetS + 4);
			}
			sizes = new AtlasInfo { Width = width, Height = height };
			loadedAtlasSizes.Add(atlasIndex, sizes);
		}

		texture = new TextureInfo(
			atlasTexture,
			BitConverter.ToSingle(atlasConfig, offset + 4),
			BitConverter.ToSingle(atlasConfig, offset + 8),
			BitConverter.ToSingle(atlasConfig, offset + 12),
			BitConverter.ToSingle(atlasConfig, offset + 16),
			atlasConfig[offset + 2],
			atlasConfig[offset + 3]
			);
		texture.Scale = sizes.GetRelativeSize(texture);

		cache.Add(index, texture);
		return texture;
	}

	public class TextureInfo
	{
		public Texture2D Texture;
		public float offsetX;
		public float offsetY;
		public float Width = 1;
		public float Height = 1;

		/// <summary>
		/// Colums count
		/// </summary>
		public int sizeX;
		/// <summary>
		/// Line count
		/// </summary>
		public int sizeY;

		public Vector2 Scale = Vector2.one;

		public TextureInfo(Texture2D t, float x, float y, float w, float h, int xs, int ys)
		{
			Texture = t;
			offsetX = x;
			offsetY = y;
			Width = w;
			Height = h;
			sizeX = xs;
			sizeY = ys;
		}
	}

	/// <summary>
	/// Atlas textures and TextureInfo objects are dropped, but atlas sizes and the raw config bytes
	/// stay loaded.
	/// </summary>
	public static void ClearCache()
	{
		loadedAtlasesCache.Clear();
		cache.Clear();
	}
}
