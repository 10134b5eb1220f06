using System;

/// <summary>
/// One request to Bundles: who asks (sender, a component or any other object) and what to call
/// with the loaded asset (Callback).
/// The callback gets null when the asset was not found.
/// </summary>
public class LoadWaiter<T> where T : UnityEngine.Object
{
    public object sender;
    public Action<T> Callback;
}
