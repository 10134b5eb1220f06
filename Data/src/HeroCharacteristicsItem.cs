/*
 * Label-and-value row built from the "Hero/HeroCharacteristicsItem" template; both strings come
 * from the constructor and are exposed as bindable properties, so the caller formats the value.
 */
using EZData;

public class HeroCharacteristicsItem : DynamicControl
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

  #region ValueProperty-------------------------

  private readonly Property<string> _privateValueProperty = new Property<string>();

  public Property<string> ValueProperty
  {
    get { return _privateValueProperty; }
  }

  public string Value
  {
    get { return ValueProperty.GetValue(); }
    set { ValueProperty.SetValue(value); }
  }
  #endregion
  #endregion

  #region --- fields ---
  #endregion

  #region --- methods ---
  #region constructor

  /// <summary>
  /// Sets both texts once; later changes go through Text and Value, which write to the bound
  /// properties.
  /// </summary>
  public HeroCharacteristicsItem(string text, string value)
    : base("Hero/HeroCharacteristicsItem")
  {
    Text = text;
    Value = value;
  }
  #endregion // constructor
  #endregion // methods
}
