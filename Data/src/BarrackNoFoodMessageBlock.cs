/// <summary>
/// Warning shown above the barracks unit list while the city's food income is negative.
/// </summary>
public class BarrackNoFoodMessageBlock : MessageBlock
{
    public BarrackNoFoodMessageBlock()
        : base(Language.Barracks_Dialog.NotEnoughFood)
    {
    }
}
