/// <summary>
/// Handler of an event that carries two values.
/// </summary>
public delegate void Parameter2Handler<T1, T2>(T1 value1, T2 value2);
