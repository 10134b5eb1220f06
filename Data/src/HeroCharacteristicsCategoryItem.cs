/*
 * Heading row built from the "Hero/HeroCharacteristicsCategoryItem" template; its one text is set
 * in the constructor and exposed through TextProperty for binding.
 */
using EZData;

public class HeroCharacteristicsCategoryItem : DynamicControl
{
  #region --- props ---
  #region TextProperty-------------------------

  private readonly Property<string> _privateTextProperty = new Property<string>();

  public Property<string> TextProperty
  {
    get { return _privateTextProperty; }
  }

  public string Text
  {
    get { return TextProperty.GetValue(); }
    set { TextProperty.SetValue(value); }
  }
  #endregion
  #endregion

  #region --- fields ---
  #endregion

  #region --- methods ---
  #region constructor

  public HeroCharacteristicsCategoryItem(string text)
    : base("Hero/HeroCharacteristicsCategoryItem")
  {
    Text = text;
  }
  #endregion // constructor
  #endregion // methods
}
