/*
 * Builds a flexible captioned panel whose caption is the localized name of the armor found by its
 * data's id, with the details content as its only added child.
 */
using Braredex.Vikings.Server.API;

public class ArmorDetailsPanel : CaptionPanel
{    
    #region Конструкторы

    public ArmorDetailsPanel()
    {
    }

    #endregion

    #region Построение дочерних контролов

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        Caption = (string)Language.Armors.Armors_Name[Data.ArmorData.Id];

        AddChild(new ArmorDetailsContent());
    }
    #endregion

}
