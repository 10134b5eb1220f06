using UnityEngine;

public class UIChatInput : UIInput
{
  /// <summary>
  /// Only one chat input is tracked as current at a time across all instances.
  /// </summary>
  protected static UIChatInput _current;

  /// <summary>
  /// Input field that's currently active.
  /// </summary>

  static public UIChatInput Current
  {
    get
    {
      return _current;
    }
    set
    {
      // Setting the property deselects the previous field. OnSelect writes the field directly and
      // does not send that event.
      if (_current != null) _current.OnDeselectEvent();
      _current = value;
    }
  }

  /// <summary>
  /// Select the text field.
  /// </summary>

  protected override void OnSelect(bool isSelected)
  {
    if (isSelected && _current != this)
    {
      _current = this;
      OnSelectEvent();
    }
  }

  void OnDestroy()
  {
    // Clears the static reference so it never points at a destroyed field.
    if (Current == this)
    {
      Current = null;
    }
  }
}
