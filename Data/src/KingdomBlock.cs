/*
 * Renders one block of the kingdom map: a background tile plus, for each configured cell, a
 * foreground tile, a decoration tile and a location view. Init maps each cell's Index to map
 * coordinates, reads tile types from the KingdomInfo arrays, and assigns materials built from
 * AtlasHelper records. Materials are cached statically per layer and tile type, so all blocks
 * share them until ClearCache destroys them. UpdateDecorVisibility hides decorations whose
 * footprint covers a user location, and while the block is enabled, bookmark changes refresh its
 * locations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;


public class KingdomBlock : MonoBehaviour
{
	#region Config Classes

	[Serializable]
	public class KingdomBlockConfig
	{
		public KingdomTile Tile;
		public KingdomTile Decor;
		public KingdomLocation Location;
		public Vector2 Index = Vector2.zero;
	}
	#endregion

	public Transform ChildsTransform;

	public Material DefaultBackMaterial;
	private Material backMaterial;
	public KingdomTile BgTile;

	public int SX;
	public int SY;
	private int tX;
	private int tY;
	public int KingdomId;
	private KingdomHelper.KingdomInfo _ki;
	private static readonly Dictionary<int, Material> _backgroundMaterialCache = new Dictionary<int, Material>();
	private static readonly Dictionary<int, Material> _decorMaterialCache = new Dictionary<int, Material>();
	private static readonly Dictionary<int, Material> _foregroundMaterialCache = new Dictionary<int, Material>();
	public List<KingdomBlockConfig> Config = new List<KingdomBlockConfig>();
	/// <summary>
	/// Awake fills this from Config, and a repeated Index throws there. SetLocation or
	/// UnSetLocation with an Index not in Config throws KeyNotFoundException.
	/// </summary>
	private Dictionary<Vector2, KingdomBlockConfig> _configByIndex = new Dictionary<Vector2, KingdomBlockConfig>();


	private void Awake()
	{
		for (int i = 0; i < Config.Count; i++)
		{
			_configByIndex.Add(Config[i].Index, Config[i]);
		}
	}
	
	/// <summary>
	/// The arguments are ignored; every location in the block refreshes its bookmark.
	/// </summary>
	private void BookmarkChanged(UpdateTypes type, List<int> data)
	{
		for (int i = 0; i < Config.Count; i++)
		{
			Config[i].Location.UpdateBookmark();
		}
	}

	void OnDisable()
    {
        Core.Game.UserManager.BookmarkChanged -= BookmarkChanged;
	}

    void OnEnable()
	{
		Core.Game.UserManager.BookmarkChanged += BookmarkChanged;
	}

	int currentTileType = -1;
	/// <summary>
	/// Each block spans 4 columns by 8 rows: Index (2, 3) in block (5, 1) maps to map cell (22,
	/// 11). With ki null, the block shows only the default background and hides its children, but
	/// its locations are still initialized.
	/// </summary>
	public void Init(int xC, int yC, int kingdomId, KingdomHelper.KingdomInfo ki)
	{
		_ki = ki;
		SX = xC;
		SY = yC;
		KingdomId = kingdomId;
		if (ki == null)
		{
			if(backMaterial == null)
			{
				backMaterial = new Material(DefaultBackMaterial.shader);
				backMaterial.renderQueue = 1000;
				backMaterial.CopyPropertiesFromMaterial(DefaultBackMaterial);
			}
			BgTile.SetMaterial(backMaterial);
			ChildsTransform.gameObject.SetActive(false);
			for (int i = 0; i < Config.Count; i++)
			{
				tX = (int)Config[i].Index.x + xC * 4;
				tY = (int)Config[i].Index.y + yC * 8;

				Config[i].Location.Init(tX, tY, kingdomId);
			}
			return;
		}
		ChildsTransform.gameObject.SetActive(true);

		for (int i = 0; i < Config.Count; i++)
		{
			tX = (int)Config[i].Index.x + xC * 4;
			tY = (int)Config[i].Index.y + yC * 8;
			//foreground render queue 1150
			currentTileType = ki.foreground[tX, tY];
			// Render queues order the layers: background 1000, foreground 1150, decorations 1300.
			// The grid in GridHelper sits at 1200, between foreground and decorations.
			InitTile(Config[i].Tile, currentTileType, 1150, _foregroundMaterialCache);

			//decorations render queue 1300
			currentTileType = ki.decor[tX, tY];
			InitTile(Config[i].Decor, currentTileType, 1300, _decorMaterialCache);
			
			Config[i].Location.Init(tX, tY, kingdomId);
		}

		Material mat = null;
		//background render queue 1000
		currentTileType = ki.backgroud[xC, yC];
		// The background type is read per block, not per cell. An unknown type caches this block's
		// default material under that type, so later blocks with the same type reuse it.
		if (!_backgroundMaterialCache.TryGetValue(currentTileType, out mat))
		{
			var info = AtlasHelper.LoadInfo(currentTileType);
			if (info != null)
			{
				mat = new Material(Shader.Find("Unlit/Transparent"));
				mat.renderQueue = 1000;
				mat.mainTexture = info.Texture;
				mat.mainTextureOffset = new Vector2(info.offsetX, info.offsetY);
				mat.mainTextureScale = new Vector2(info.Width, info.Height);
			}
			else
			{
				if(backMaterial == null)
				{
					backMaterial = new Material(DefaultBackMaterial.shader);
					backMaterial.renderQueue = 1000;
					backMaterial.CopyPropertiesFromMaterial(DefaultBackMaterial);
				}
				mat = backMaterial;
			}

			_backgroundMaterialCache.Add(currentTileType, mat);
		}
		BgTile.SetMaterial(mat);
		UpdateDecorVisibility();
	}

	/// <summary>
	/// For each decoration, scans a footprint of sizeX by sizeY map cells starting at the decor
	/// cell. If any cell holds one of the user's world locations whose type is neither Castle nor
	/// Landscape, the decoration is turned off; otherwise it is turned on. A cell with no location,
	/// no data, or an unknown neighbouring kingdom does not hide it.
	/// </summary>
	public void UpdateDecorVisibility()
	{
		if (_ki == null || Core.Game.User == null)
			return;
		Data.KingdomData currentKingdom;
		if (!Core.Game.KingdomManager.KingdomsById.TryGetValue(KingdomId, out currentKingdom))
			return;
		var decorCell = new Point();
		for (int i = 0; i < Config.Count; i++)
		{
			tX = (int)Config[i].Index.x + SX * 4;
			tY = (int)Config[i].Index.y + SY * 8;
			//decorations
			var decorType = _ki.decor[tX, tY];
			if(decorType == -1)
				continue;
			
			AtlasHelper.TextureInfo info = AtlasHelper.LoadInfo(decorType);
			if (info == null)
				continue;

			bool hide = false;
			bool nextKingdom = false;
			for (int lineCount = 0; lineCount < info.sizeX; lineCount++)
			{
				for (int colCount = 0; colCount < info.sizeY; colCount++)
				{
					decorCell.X = currentKingdom.Point.X;
					decorCell.Y = currentKingdom.Point.Y;
					int mX, mY;
					CalcCellIndex(tX, tY, lineCount, colCount, out mX, out mY);

					// Kingdom maps are 512 by 1024 cells. A footprint cell past an edge is wrapped
					// into the adjacent kingdom, looked up by point: mX 513 becomes 1 in the
					// kingdom at X + 1.
					if (mX < 0)
					{
						decorCell.X--;
						mX += 512;
						nextKingdom = true;
					}
					if (mX > 511)
					{
						decorCell.X++;
						mX -= 512;
						nextKingdom = true;
					}
					if (mY < 0)
					{
						decorCell.Y--;
						mY += 1024;
						nextKingdom = true;
					}
					if (mY > 1023)
					{
						decorCell.Y++;
						mY -= 1024;
						nextKingdom = true;
					}

					Data.KingdomData kData;
					if (nextKingdom)
					{
						if (!Core.Game.KingdomManager.KingdomsByPoint.TryGetValue(decorCell, out kData))
							continue;
					}
					else
					{
						kData = currentKingdom;
					}
					Data.WorldLocationData wld;
					if (!Core.Game.User.WorldLocations.TryGetValue(new Point(mX, mY, kData.KingdomId), out wld))
						continue;
					if (wld == null)
						continue;

					if (wld.Data == null || wld.Data.Type == LocationType.Castle || wld.Data.Type == LocationType.Landscape)
						continue;

					hide = true;
					break;
				}
				if (hide)
					break;
			}

			// From here, hide means the decoration should be visible; SetActive is called only
			// when the state changes.
			hide = !hide;
			if (Config[i].Decor.gameObject.activeSelf != hide)
			{
				Config[i].Decor.gameObject.SetActive(hide);
			}
		}
	}

	/// <summary>
	/// Returns true when cell (mX, mY) in the kingdom at kingdomPoint holds a user location other
	/// than Castle or Landscape. A negative mX, an unknown kingdom or no location gives false.
	/// </summary>
	private static bool CheckDecorCell(Point kingdomPoint, int mX, int mY)
	{
		if (mX < 0)
			return false;
		KingdomData kData;
		if (!Core.Game.KingdomManager.KingdomsByPoint.TryGetValue(kingdomPoint, out kData))
			return false;

		WorldLocationData wld;
		if (!Core.Game.User.WorldLocations.TryGetValue(new Point(mX, mY, kData.KingdomId), out wld))
			return false;
		if (wld.Data.Type == LocationType.Castle || wld.Data.Type == LocationType.Landscape)
			return false;
		return true;
	}

	/// <summary>
	/// Steps along two diagonals of the staggered rows, with each xOffset or yOffset step adding
	/// one row and row parity deciding whether x shifts. From (10, 4), xOffset 1 gives (11, 5);
	/// from (10, 5), yOffset 1 gives (9, 6).
	/// </summary>
	public static void CalcCellIndex(int x, int y, int xOffset, int yOffset, out int x1, out int y1)
	{
		x1 = x;
		y1 = y;
		y1 += xOffset;
		x1 += Mathf.FloorToInt((xOffset + (y % 2 == 0 ? 1 : 0)) / 2f);
		x1 -= Mathf.CeilToInt((yOffset - (y1 % 2 == 0 ? 1 : 0)) / 2f);
		y1 += yOffset;
	}

	private static void InitTile(KingdomTile tile, int tileType, int renderQueue, Dictionary<int, Material> cache)
	{
		// Type -1 means this layer has no tile, so the tile object is hidden.
		if (tileType == -1)
		{
			if(tile.gameObject.activeSelf)
				tile.gameObject.SetActive(false);
			return;
		}
		var info = AtlasHelper.LoadInfo(tileType);
		Material mat;
		// A type with no atlas record still gets a cached untextured material, and its tile keeps
		// its previous scale.
		if (!cache.TryGetValue(tileType, out mat))
		{
			mat = new Material(Shader.Find("Unlit/Transparent"));
			mat.renderQueue = renderQueue;
			if (info != null)
			{
				mat.mainTexture = info.Texture;
				mat.mainTextureOffset = new Vector2(info.offsetX, info.offsetY);
				mat.mainTextureScale = new Vector2(info.Width, info.Height);
			}

			cache.Add(tileType, mat);
		}
		tile.SetMaterial(mat);
		if(info != null)
			tile.SetScale(info.Scale);

		if(!tile.gameObject.activeSelf)
			tile.gameObject.SetActive(true);
	}

	/// <summary>
	/// Destroys every cached material, including any block's default background stored under an
	/// unknown type.
	/// </summary>
	public static void ClearCache()
	{
		foreach (var item in _backgroundMaterialCache)
		{
			Destroy(item.Value);
		}
		_backgroundMaterialCache.Clear();

		foreach (var item in _decorMaterialCache)
		{
			Destroy(item.Value);
		}
		_decorMaterialCache.Clear();

		foreach (var item in _foregroundMaterialCache)
		{
			Destroy(item.Value);
		}
		_foregroundMaterialCache.Clear();
	}

	public void UnSetLocation(Vector2 index)
	{
		_configByIndex[index].Location.SetLocation(null);
	}

	public void SetLocation(Vector2 index, LocationData loc)
	{
		_configByIndex[index].Location.SetLocation(loc);
	}

	public void Clear()
	{
		for (int i = 0; i < Config.Count; i++)
		{
			Config[i].Location.SetLocation(null);
		}
	}
}
