/*
 * Draws one troop march on the global map: an arrow between the endpoints, a moving icon with a
 * coloured underline, and a spawned unit model. Init converts the start and end map points to
 * local positions, picks colour and prefab from ownership and march type, then places the arrow
 * and icon. Update moves the icon every frame using MarchViewData's timing. MarchViewData holds
 * the march fields and derives total and remaining seconds from its start and end times.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class MarchView : MonoBehaviour
{
	public Rigidbody body;
	public float Padding = 1f;
	public ArrowHelper5 arrow;
	public GameObject icon;

	public Vector2 startPositionAbsolute = Vector2.zero;
	public Vector2 endPositionAbsolute = Vector2.zero;

	public Vector2 startPosition = Vector2.zero;
	public Vector2 endPosition = Vector2.zero;

	protected Vector2 startPositionPadding = Vector2.zero;
	protected Vector2 endPositionPadding = Vector2.zero;

	public MarchViewData marchData;

	public GameObject EnemyMarchPrefab;
	public GameObject HeroMarchPrefab;
	public GameObject AttackMarchPrefab;
	public GameObject SpyMarchPrefab;
	public GameObject SupportMarchPrefab;
	public Transform UnitsLoadPoint;
	private GameObject instantiatedUnits;

	public Color[] UnderlineColors;
	public MeshRenderer UnderlineRenderer;

	public bool Tracking;
	Color currentColor = Color.white;
	Material destroyMaterial;

	void Awake()
	{
		body.detectCollisions = false;
	}

	public void Init(MarchViewData data)
	{
		marchData = data;
		currentColor = UnderlineColors[0];

		SetColorAndPrefab();

		var end = marchData.EndPoint;
		// Map points become local positions by halving and negating y and shifting even rows right
		// by half a cell: (3, 4) becomes (3.5, -2) and (3, 5) becomes (3, -2.5).
		endPosition = marchData.EndPoint.Vector2();
		endPositionAbsolute = endPosition;
		endPosition.y = -endPosition.y / 2f;
		if (end.Y % 2 == 0)
			endPosition.x += 0.5f;

		var start = marchData.StartPoint;
		startPosition = start.Vector2();
		startPositionAbsolute = startPosition;
		startPosition.y = -startPosition.y / 2f;
		if (start.Y % 2 == 0)
			startPosition.x += 0.5f;

		var diff = startPosition - endPosition;
		// The padded ends bound the icon's path, with each end moving Padding units toward the
		// other. If the two are closer than 2 * Padding, they would pass each other, so the ends
		// are left in place.
		if (diff.magnitude < 2 * Padding)
		{
			startPositionPadding = startPosition;
			endPositionPadding = endPosition;
		}
		else
		{
			var diffNormalized = diff.normalized;
			startPositionPadding = startPosition - diffNormalized * Padding;
			endPositionPadding = endPosition + diffNormalized * Padding;
		}

		UpdateArrow();
		UpdateWalkers();
	}

	/// <summary>
	/// UnderlineColors needs at least five entries. Another player's march gets colour 3 and the
	/// enemy prefab, unless it ends at one of the user's cities; then it is styled by type like an
	/// own march, at 0.6 alpha. Types not listed keep the colour and prefab chosen so far.
	/// </summary>
	private void SetColorAndPrefab()
	{
		int color = 0;
		float alpha = 1f;
		bool own = false;
		GameObject unitsToSpawnPrefab = EnemyMarchPrefab;

		if (!marchData.IsMyMarch)
		{
			color = 3;
			foreach (var pair in Core.Game.User.Cities)
			{
				if (pair.Value.Point == marchData.EndPoint)
				{
					own = true;
					alpha = 0.6f;
					break;
				}
			}
		}

		if (own || marchData.IsMyMarch)
		{
			switch (marchData.Type)
			{
				case MarchType.Attack:
				case MarchType.MercenaryCamp:
				case MarchType.Monster:
					unitsToSpawnPrefab = AttackMarchPrefab;
					color = 0;
					break;
				case MarchType.Raid:
				case MarchType.Bonus:
					unitsToSpawnPrefab = AttackMarchPrefab;
					color = 1;
					break;
				case MarchType.Spy:
					unitsToSpawnPrefab = SpyMarchPrefab;
					color = 4;
					break;
				case MarchType.Support:
					unitsToSpawnPrefab = SupportMarchPrefab;
					color = 2;
					break;
			}
		}

		// Units from a previous Init are destroyed before the new model is attached.
		ClearLoadedUnits();
		if (unitsToSpawnPrefab != null)
		{
			instantiatedUnits = Instantiate(unitsToSpawnPrefab);
			if (instantiatedUnits != null)
				Helper.AttachToParent(instantiatedUnits.transform, UnitsLoadPoint);
		}
		currentColor = UnderlineColors[color];
		currentColor.a *= alpha;
	}

	private void OnDisable()
	{
		ClearLoadedUnits();
	}

	private void ClearLoadedUnits()
	{
		if (instantiatedUnits != null)
			Destroy(instantiatedUnits);

		instantiatedUnits = null;
	}

	private void UpdateWalkers()
	{
		// Only outbound and returning marches show the icon; any other direction also turns off
		// camera tracking.
		if (marchData.Direction != MarchDirection.Start && marchData.Direction != MarchDirection.Return)
		{
			Tracking = false;
			icon.SetActive(false);
			return;
		}
		icon.SetActive(true);
		//линейная интерполяция в плоскости
		if (marchData.Direction == MarchDirection.Start)
		{
			// t = remaining / total falls from 1 to 0, so the icon travels from the start side to
			// the end side. Vector2.Lerp clamps t, so after EndTime the icon stays at the end.
			icon.transform.localPosition = Vector2.Lerp(endPositionPadding, startPositionPadding, marchData.RemainingTime / marchData.TotalTime);
		}
		else if (marchData.Direction == MarchDirection.Return)
		{
			// A return runs the other way, from the end side back to the start.
			icon.transform.localPosition = Vector2.Lerp(startPositionPadding, endPositionPadding, marchData.RemainingTime / marchData.TotalTime);
		}

		if (Tracking)
		{
			KingdomView_v2.Instance.LookAtPoint(marchData.StartPoint, icon.transform.localPosition, 2f);
		}

		// Renderer.material gives a per-renderer copy, which is kept in destroyMaterial so
		// OnDestroy can free it.
		destroyMaterial = UnderlineRenderer.material;
		destroyMaterial.renderQueue = 1750;
		destroyMaterial.color = currentColor;
		UnderlineRenderer.material = destroyMaterial;
		Vector3 r = new Vector3(0, -90, 90);

		// A is the point the icon heads toward. Vector2.Angle is unsigned, so the angle's sign is
		// flipped when that direction points up.
		Vector2 A = marchData.Direction == MarchDirection.Start ? endPosition : startPosition;
		Vector2 B = A - (Vector2)icon.transform.localPosition;
		r.x = Vector2.Angle(Vector3.left, B);
		if (B.y > 0)
			r.x *= -1;

		icon.transform.localEulerAngles = r;
	}

	private void UpdateArrow()
	{
		if (arrow == null || marchData == null) return;
		switch (marchData.Direction)
		{
			case MarchDirection.Start:
				arrow.gameObject.SetActive(true);
				arrow.Init(startPosition, endPosition, currentColor);
				break;

			case MarchDirection.Return:
				arrow.gameObject.SetActive(true);
				arrow.Init(endPosition, startPosition, currentColor);
				break;

			default:
				arrow.gameObject.SetActive(false);
				break;
		}
	}

	void Update()
	{
		if (marchData == null) return;
		UpdateWalkers();
	}

	private void OnDestroy()
	{
		Destroy(destroyMaterial);
	}

	public static MarchView Create(GameObject parent)
	{
		// Loads the prefab from Resources on each call and returns its MarchView, or null if the
		// prefab has none.
		var go = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/MarchPrefab5"));
		go.transform.parent = parent.transform;
		var marchView = go.GetComponent<MarchView>();
		return marchView;
	}
}

public class MarchViewData
{
	public bool HasHero;
	public int IntKey;
	public string StringKey;
	public bool IsMyMarch;
	public int KingdomId;
	public LocationType StartPointType;
	public LocationType EndPointType;
	public Point StartPoint;
	public Point EndPoint;
	public MarchDirection Direction;
	public MarchType Type;
	public UserData Sender;

	public DateTime StartTime = DateTime.Now;
	public DateTime EndTime = DateTime.Now;
	/// <summary>
	/// Both values are in seconds and recomputed on every read. RemainingTime uses the local clock
	/// and goes negative after EndTime, and with default times TotalTime is 0.
	/// </summary>
	public float TotalTime { get { return (float)(EndTime - StartTime).TotalSeconds; } }
	public float RemainingTime { get { return (float)(EndTime - DateTime.Now).TotalSeconds; } }
}
