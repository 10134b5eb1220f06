using System;

/// <summary>
/// Integer point: a map position (X, Y and the kingdom in Z) or a size in pixels (X wide, Y high).
/// Two points are equal when X, Y and Z are equal, so a point can be a dictionary key.
/// </summary>
public class Point
{
    public int X;
    public int Y;
    public int Z;

    public Point()
    {
    }

    public Point(int x, int y = 0, int z = 0)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Point(Point point)
    {
        X = point.X;
        Y = point.Y;
        Z = point.Z;
    }

    /// <summary>
    /// For a kingdom's point on the kingdoms map: the key of that kingdom's picture there, the map
    /// icon of its wonder (the key KingdomsInfoView reads the preloaded textures by).
    /// </summary>
    public string KingdomBackScreenImageKey
    {
        get
        {
            var kingdom = Core.Game.KingdomManager.KingdomsByPoint[this];
            return DataHelper.GetWonderById(kingdom.WonderType).WonderMapIcon;
        }
    }

    /// <summary>
    /// Square of the distance in the X-Y plane; Z is not counted.
    /// </summary>
    public float SqrDistanceTo(Point point)
    {
        float dx = point.X - X;
        float dy = point.Y - Y;
        return dx * dx + dy * dy;
    }

    public float DistanceTo(Point point)
    {
        return (float)Math.Sqrt(SqrDistanceTo(point));
    }

    public override bool Equals(object obj)
    {
        var point = obj as Point;
        return !ReferenceEquals(point, null) && point.X == X && point.Y == Y && point.Z == Z;
    }

    public override int GetHashCode()
    {
        return (X * 397 ^ Y) * 397 ^ Z;
    }

    public static bool operator ==(Point a, Point b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        return !ReferenceEquals(a, null) && a.Equals(b);
    }

    public static bool operator !=(Point a, Point b)
    {
        return !(a == b);
    }

    public override string ToString()
    {
        return string.Format("({0}, {1}, {2})", X, Y, Z);
    }

    /// <summary>
    /// X and Y as a vector; Z is dropped.
    /// </summary>
    public UnityEngine.Vector2 Vector2()
    {
        return new UnityEngine.Vector2(X, Y);
    }
}
