/*
 * On click, invokes the bound command with the integer Parameter, or does nothing when no command
 * is bound.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class CustomClickBinding : NguiCommandBinding
{
    public int Parameter;

    void OnClick()
    {
        if (_command == null) return;
        _command.DynamicInvoke(Parameter);
    }

}
