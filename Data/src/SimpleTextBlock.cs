/// <summary>
/// Text block using the shared simple-text prefab, with padding 20 unless another value is given.
/// </summary>
public class SimpleTextBlock : TextBlock
{
	public SimpleTextBlock(string text, int padding = 20) : base(text, padding, 
		"Common/SimpleTextBlock")
	{
	}
}
