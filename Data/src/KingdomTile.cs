/*
 * Keeps a map tile's scale and material and skips repeat writes: both SetScale overloads set the
 * local X and Y scale with Z at 1, each resetting the other's cached value.
 */
using UnityEngine;

public class KingdomTile : MonoBehaviour
{
	public int TileType = -1;
	public MeshRenderer mr;
	public Transform tr;
	Material oldMat;

	int oldSizeX = 1, oldSizeY = 1;
	Vector3 t = Vector3.one;
	public void SetScale(int sizeX, int sizeY)
	{
		if (oldSizeX == sizeX && oldSizeY == sizeY) return;
		oldSizeX = sizeX; oldSizeY = sizeY;
		oldScale = new Vector2(sizeX, sizeY);
		t.x = sizeX;
		t.y = sizeY;
		t.z = 1;
		tr.localScale = t;
	}
	Vector2 oldScale = Vector2.zero;
	public void SetScale(Vector2 scale)
	{
		if (oldScale == scale) return;
		oldScale = scale;
		oldSizeX = oldSizeY = int.MinValue;
		t = scale;
		t.z = 1;
		tr.localScale = t;
	}

	public void SetMaterial(Material mat)
	{
		if (mat == oldMat) return;
		mr.sharedMaterial = mat;
	}
}
