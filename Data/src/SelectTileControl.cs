/*
 * A toggle tile that carries one search model and shows the model's label in both states through
 * bindable properties. Activate marks it active, plays a click sound and passes the model and the
 * tile to the OnSearchFilterChange listener. Deactivate only clears the state, with no sound and
 * no notification.
 */
using EZData;
using UnityEngine;

public class SelectTileControl : DynamicControl
{
	public delegate void OnSearchFilterChangeDel(SentinelSearchElmentModel model, SelectTileControl tile);

	/// <summary>
	/// A public delegate field, null until something is assigned; Activate checks it before
	/// invoking.
	/// </summary>
	public OnSearchFilterChangeDel OnSearchFilterChange;
	private readonly SentinelSearchElmentModel _model;

	/// <summary>
	/// Текст на плашке
	/// </summary>
	public string OffText { get { return OffTextProperty.GetValue(); } set { OffTextProperty.SetValue(value); } }
	/// <summary>
	/// The string and bool accessors read and write through these Property objects, which are the
	/// parts meant for binding.
	/// </summary>
	private readonly Property<string> _privateOffTextProperty = new Property<string>();
	public Property<string> OffTextProperty { get { return _privateOffTextProperty; } }

	/// <summary>
	/// Текст на нажатой плашке
	/// </summary>
	public string OnText { get { return OnTextProperty.GetValue(); } set { OnTextProperty.SetValue(value); } }
	private readonly Property<string> _privateOnTextProperty = new Property<string>();
	public Property<string> OnTextProperty { get { return _privateOnTextProperty; } }

    /// <summary>
    /// Показывает, является ли нажатой плашка.
    /// </summary>
	public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }
	private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
	public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }

	public SelectTileControl(SentinelSearchElmentModel model, bool IsTileActive) : base("SentinelPanel/SelectTile")
	{
		_model = model;

		// Both texts start as the model label, so the tile reads the same pressed or not.
		OnText = model.Label;
		OffText = model.Label;

		IsActive = IsTileActive;
	}

	public void Activate()
	{
		IsActive = true;
		SoundManager.Instance.PlaySoundByName("click_base", false);
		if (OnSearchFilterChange != null)
		{
			OnSearchFilterChange.Invoke(_model, this);
		}
	}

	public void Deactivate()
	{
		IsActive = false;
	}
}
