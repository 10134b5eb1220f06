/// <summary>
/// Base for controls tied to march events. It subscribes in its constructor and unsubscribes in
/// Clean, and the _subscribed flag makes repeated calls no-ops. SubscribeInternal is virtual and
/// runs from the base constructor, so an override runs before the derived constructor body and sees
/// that class's fields unset. A control bound to a march forwards only events whose key list holds
/// that march's key, and own marches must also match the city. A control with no march forwards
/// each key separately. Foreign events carry the current city id.
/// </summary>
public abstract class MarchControl : DynamicControl
{
	private bool _subscribed;

	protected MarchControl(Data.MarchBaseData march = null, string prefabName = "EmptyControlWithBackground")
		: base(prefabName)
	{
		MarchBase = march;

		Subscribe();
	}

	public Data.MarchBaseData MarchBase
	{
		get;
		private set;
	}

	public Data.MarchData March
	{
		get
		{
			return MarchBase as Data.MarchData;
		}
	}

	public Data.ForeignMarchData ForeignMarch
	{
		get
		{
			return MarchBase as Data.ForeignMarchData;
		}
	}

	public bool IsMyMarch
	{
		get
		{
			return MarchBase is Data.MarchData;
		}
	}

	public override void Clean()
	{
		base.Clean();

		Unsubscribe();
	}

	protected void Subscribe()
	{
		if (_subscribed)
		{
			return;
		}

		_subscribed = true;

		SubscribeInternal();
	}

	protected void Unsubscribe()
	{
		if (!_subscribed)
		{
			return;
		}

		_subscribed = false;

		UnsubscribeInternal();
	}

	protected virtual void SubscribeInternal()
	{
		Core.Game.MarchManager.QueueChanged += QueueChangeHandler;
		Core.Game.MarchManager.ForeignMarchChanged += ForeignMarchChangedHandler;
	}

	protected virtual void UnsubscribeInternal()
	{
		Core.Game.MarchManager.QueueChanged -= QueueChangeHandler;
		Core.Game.MarchManager.ForeignMarchChanged -= ForeignMarchChangedHandler;
	}

	private void QueueChangeHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<int> list)
	{
		if (MarchBase != null)
		{
			if (March == null || March.CityId != cityId)
			{
				return;
			}

			if (!list.Contains(March.Key))
			{
				return;
			}

			MarchChanged(type, cityId, March.Key);
		}
		else
		{
			foreach (int key in list)
			{
				MarchChanged(type, cityId, key);
			}
		}
	}

	private void ForeignMarchChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> list)
	{
		if (MarchBase != null)
		{
			if (ForeignMarch == null)
			{
				return;
			}

			if (!list.Contains(ForeignMarch.Key))
			{
				return;
			}

			ForeignMarchChanged(type, Core.Game.User.CurrentCityId, ForeignMarch.Key);
		}
		else
		{
			foreach (int key in list)
			{
				ForeignMarchChanged(type, Core.Game.User.CurrentCityId, key);
			}
		}
	}

	protected virtual void MarchChanged(UpdateTypes type, int cityId, int key)
	{
	}

	protected virtual void ForeignMarchChanged(UpdateTypes type, int cityId, int key)
	{
	}
}
