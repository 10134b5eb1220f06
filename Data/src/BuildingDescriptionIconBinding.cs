/*
 * Sets the icon's shader to "Unlit/BW" when the bound value is true, else "Unlit/Transparent
 * Colored".
 */
using UnityEngine;
using EZData;

internal class BuildingDescriptionIconBinding : NguiBooleanBinding
{
    public UITexture Icon;

    protected override void ApplyNewValue(bool value)
    {
        Icon.shader = value ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");
    }
}
