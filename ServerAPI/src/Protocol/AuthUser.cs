namespace Braredex.Vikings.Server.API.Protocol
{
/// <summary>
/// Параметры заголовка запросов комманд.
/// </summary>
public static class AuthUser
{
/// Тег имя клиента.
public const string Name = "scl.atn";
/// Тег версия клиента.
public const string Version = "v";
/// Тег идентификатор системы.
public const string Network = "nid";
}
}
