/// <summary>
/// Handler of a change event: what kind of change, and the changed data.
/// </summary>
public delegate void UpdateHandler<T>(UpdateTypes type, T data);
