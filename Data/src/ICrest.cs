/// <summary>
/// A part of an alliance crest (icon, colour or form) that the crest editor lists.
/// </summary>
public interface ICrest
{
    int Id { get; }

    string AssetId { get; }
}
