/*
 * Bindable name and value pair, where each field is an EZData property with a plain accessor over
 * it.
 */
using EZData;

public class HeroItemCharacteristic : Context
{
	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<float> _privateValueProperty = new Property<float>();

	/// <summary>
	/// Both values go through the setters, so the bound properties hold them from construction on.
	/// </summary>
	public HeroItemCharacteristic(string name, float value)
	{
		Name = name;
		Value = value;
	}

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public Property<float> ValueProperty
	{
		get
		{
			return _privateValueProperty;
		}
	}

	public float Value
	{
		get
		{
			return ValueProperty.GetValue();
		}
		set
		{
			ValueProperty.SetValue(value);
		}
	}
}
