/// <summary>
/// Handler of an event that carries one value.
/// </summary>
public delegate void ParameterHandler<T>(T value);
