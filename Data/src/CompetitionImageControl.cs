/*
 * Shows the opened competition's picture, downloaded from the competition's image URL, along with
 * a description property. The download runs as a coroutine on Core.Instance rather than on this
 * control, so Clean stops it explicitly and clears the handle.
 */
using System.Collections;
using UnityEngine;

using Data;

public class CompetitionImageControl : DynamicControl
{
	private CompetitionData _competitionData;
	private Coroutine _coroutine;
	
	private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
	
	public EZData.Property<Texture2D> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}	
	}
	
	public Texture2D Icon
	{
		get
		{
			return IconProperty.GetValue();
		}	
		set 
		{		
			IconProperty.SetValue(value);			
		}
	}
	
	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}	
	}
	
	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}	
		set 
		{		
			DescriptionProperty.SetValue(value);			
		}
	}
	
	public CompetitionImageControl() : base("Competitions/CompetitionImageControl")
	{
	}

	public override void Clean()
	{
		base.Clean();

		if (_coroutine != null)
		{
			Core.Instance.StopCoroutine(_coroutine);
			_coroutine = null;
		}
	}
	
	protected override void CreateControls()
	{
		base.CreateControls ();

		_competitionData = Core.Game.User.CompetitionOpened;
		if (_competitionData == null)
		{
			return;
		}

		// An empty URL skips the download, leaving Icon unset.
		if (_competitionData.ImageUrl.Length > 0)
		{
			_coroutine = Core.Instance.StartCoroutine(GetCoroutine(_competitionData.ImageUrl, IconProperty));
		}
		
		// Runs right away, before the texture has arrived.
		Update();
	}
	
	private static IEnumerator GetCoroutine(string url, EZData.Property<Texture2D> property = null, ParameterHandler<Texture2D> doneCallback = null)
	{
		// Execution resumes after the request finishes; the texture then goes to the property and
		// to the callback, each only if one was given.
		WWW www = new WWW(url);		
		yield return www;
		
		if (property != null)
		{
			property.SetValue(www.texture);
		}
		
		if (doneCallback != null)
		{
			doneCallback(www.texture);
		}
	}
}
