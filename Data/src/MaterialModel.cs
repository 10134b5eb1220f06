/*
 * Holds a material type, its class and a count, set only through the constructor because every
 * setter is private.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;

public class MaterialModel
{
    public MaterialModel(MaterialType type, MaterialClassType material, Int32 count)
    {
        Type = type;
        Material = material;
        Count = count;
    }

    /// <summary>
    /// Holds the MaterialClassType given as the constructor's second argument.
    /// </summary>
    public MaterialClassType Material { get; private set; }
    public MaterialType Type { get; private set; }
    public Int32 Count { get; private set; }
}
