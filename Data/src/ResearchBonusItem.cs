/*
 * Renders one bonus row of a research (its value, experience or power) as text, an icon and a pair
 * of progress-bar fractions. FillBonus reads the amount at the current level, the next level (the
 * same level when maxed) and the max level. FillValues then formats the text through
 * GetStringByValueType and scales the bars by the max amount. Value rows show as percentages and
 * Xp and Power as plain numbers, and the ForumUpgradeCost research always shows as a percentage.
 */
using System;
using System.Globalization;
using System.Text;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchBonusItem : BonusBlockItem
{
	private readonly DictionaryInfo.Research _research;
	private readonly int _level;
	private readonly ResearchBonusType _bonusType;
	private readonly bool _isMaxed;
	
	public ResearchBonusItem(DictionaryInfo.Research research, int level, ResearchBonusType bonusType)
	{
		_research = research;
		_level = level;
		_bonusType = bonusType;
		// True at or above MaxLevel; FillBonus then reuses the current level as the next level.
		_isMaxed = _research.MaxLevel <=_level ;
	}

	#region Overrides of BonusBlockItem

	protected override void UpdateControls()
	{
		base.UpdateControls();

		if (_research == null)
			return;

		FillBonus();
	}

	/// <summary>
	/// Builds colored markup: the shown amount in the default color, then, for non-General types,
	/// the difference to the next level in the improve color. For example, a Percentage row with
	/// value 5 and nextValue 7.5 shows 5 and a % sign, then " + " with 2.5 and a % sign. A negative
	/// value gives an empty string.
	/// </summary>
	protected override string GetStringByValueType(float value, float nextValue, BonusValueType valueType, bool needPlus, bool needX = false)
	{	
		if(value < 0 )
			return string.Empty;
		
		// Only a rise gets a " + " prefix; a drop shows the negative difference after a plain
		// space.
		var flatImprovement = nextValue > value ? " + " : " ";
		var plus = needPlus ? "+" : string.Empty;
		var x = needX ? "x" : string.Empty;
		var improvement = nextValue - value;
		
		var updateWithUnitsAndColors = new StringBuilder();
		updateWithUnitsAndColors.AppendFormat("[{0}]", _defaultColor);
		
 
		// General rows show the next-level amount as their only figure and get no separate
		// increment.
		var result = valueType == BonusValueType.General ? nextValue : value;
		var digitsAfterPoint = CountDigitsAfterPoint(result);
		updateWithUnitsAndColors.AppendFormat("{0}{1}{2}", x, plus, Helper.FormatNumberWithSeparator(result, digitsAfterPoint, ","));
			
		if (valueType == BonusValueType.Percentage)
		{
			updateWithUnitsAndColors.Append("%");
		}
		if (valueType == BonusValueType.Km)
		{
			updateWithUnitsAndColors.Append("KM");
		}
		updateWithUnitsAndColors.Append("[-]");
		
		if(valueType != BonusValueType.General)
		{
			// No increment is appended when the level does not change, as on a maxed row, or when
			// the next value is zero.
			if(Mathf.Approximately(improvement, 0) || Mathf.Approximately(nextValue, 0))
				return updateWithUnitsAndColors.ToString();
			
			digitsAfterPoint = CountDigitsAfterPoint(improvement);
			updateWithUnitsAndColors.AppendFormat("[{0}]", _improveColor);
			updateWithUnitsAndColors.AppendFormat(flatImprovement + "{0}", Helper.FormatNumberWithSeparator(improvement, digitsAfterPoint, " "));
			
			if (valueType == BonusValueType.Percentage)
			{
				updateWithUnitsAndColors.Append("%");
			}
			if (valueType == BonusValueType.Km)
			{
				updateWithUnitsAndColors.Append("KM");
			}
			
			updateWithUnitsAndColors.Append("[-]");
		}

		return updateWithUnitsAndColors.ToString();
	}

	#endregion

	private void FillBonus(){
		var current = GetBonusValue(_research, _level);
		// At max level the next value equals the current one, so the increment is zero and no
		// improve part is drawn.
		var improve = GetBonusValue(_research, _isMaxed ? _level : _level + 1);
		var max = GetBonusValue(_research,  _research.MaxLevel);
		
		FillValues(current, improve, max);
		
		if(_bonusType == ResearchBonusType.Value)
		{
			// If any level's Value truncates to -1, the Value row loses its text and its bar.
			foreach (var level in _research.Levels)
			{
				if((int)level.Value.Value == -1)
				{
					IsScrollBar = false;
					CurrentBonusValue = string.Empty;
					break;
				}
			}
		}
	}
		
	/// <summary>
	/// Level 0 yields 0 without a lookup; any other level is read from Levels directly by key.
	/// </summary>
	private float GetBonusValue(DictionaryInfo.Research research, int level)
	{
		if (level == 0f)
			return 0.0f;

		switch (_bonusType)
		{
			case ResearchBonusType.Xp:
				return research.Levels[level].Xp;

			case ResearchBonusType.Power:
				return research.Levels[level].Power;

			case ResearchBonusType.Value:
				return  research.Levels[level].Value;

			default:
				return research.Levels[level].Value;
		}
	}
	
	private string GetBonusText()
	{
		switch (_bonusType)
		{
			case ResearchBonusType.Xp:
				return Language.Researches_Dialog.Experience;

			case ResearchBonusType.Power:
				return Language.Researches_Dialog.Power;

			case ResearchBonusType.Value:
				// The Value label comes from a per-type text table indexed by the numeric research
				// type.
				return (string)Language.Researches_Dialog.BonusesFromResearches[(int)_research.Type];
			
			default:
				return "UNKNOWN " + _bonusType;
		}
	}
	
	private void FillValues(float currentValue, float nextValue, float maxValue)
	{
		// Xp and Power rows have no progress bar; every other type has one.
		IsScrollBar = _bonusType != ResearchBonusType.Xp && _bonusType != ResearchBonusType.Power;
		
		BonusText = GetBonusText();
		SetIcon();
		BonusValueType valueType = _research.Type == ResearchType.ForumUpgradeCost ? BonusValueType.Percentage : GetBonusValueType(_bonusType);
		// The plus sign goes only to General rows, which are Xp and Power outside
		// ForumUpgradeCost.
		CurrentBonusValue = GetStringByValueType(currentValue, nextValue, valueType, valueType == BonusValueType.General);
		
		if(!IsScrollBar)
			return;
		
		// Bars are fractions of the max-level amount: current 10, next 15 and max 50 give 0.2 and
		// 0.3. A max of 0 gives infinite or NaN fractions.
		CurrentBonusScrollValue = currentValue / maxValue;
		NextBonusScrollValue = nextValue / maxValue;
	}
	
	private void SetIcon()
	{
		switch (_bonusType)
		{
			case ResearchBonusType.Xp:
				BonusIconName = "icon_01_xp";
				break;

			case ResearchBonusType.Power:
				BonusIconName = "icon_02_power";
				break;

			case ResearchBonusType.Value:
				BonusIconName = "icon_45_bonus";
				break;

			default:
				BonusIconName = string.Empty;
				break;
		}
	}

	private BonusValueType GetBonusValueType(ResearchBonusType researchType)
	{
		switch (researchType)
		{
			case ResearchBonusType.Xp:
			case ResearchBonusType.Power:
				return BonusValueType.General;
			
			case ResearchBonusType.Value:
				return BonusValueType.Percentage;
			
			default:
				return BonusValueType.None;
		}
	}
	
	/// <summary>
	/// Counts the decimals in the value's invariant-culture text: 2.5 gives 1, 3 gives 0, and zero
	/// gives 0. The count sets the precision for the formatted number.
	/// </summary>
	private int CountDigitsAfterPoint(float value){
		if(Math.Abs(value) <= 0)
			return 0;
		
		var index = value.ToString(CultureInfo.InvariantCulture).IndexOf(".");
		return index != -1 ? value.ToString(CultureInfo.InvariantCulture).Substring (index + 1).Length : 0;
	}
}
