/*
 * Binds a boolean to an icon's shader: true draws it with a black-and-white unlit shader, false
 * with the transparent colored one.
 */
using EZData;
using UnityEngine;

internal class UnitDescriptionIconBinding : NguiBooleanBinding
{
    public UITexture Icon;

    protected override void ApplyNewValue(bool value)
    {
        Shader shader = value
            ? Shader.Find("Unlit/BW")
            : Shader.Find("Unlit/Transparent Colored");
        Icon.shader = shader;
    }
}
