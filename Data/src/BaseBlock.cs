/*
 * Gives UI blocks one place to hear about game-state changes from the building, research, unit,
 * city, quest, craft, task and recovery managers. CreateControls subscribes to their events, and
 * Clean removes the same handlers. Each private handler drops the event's arguments and calls an
 * empty virtual hook, so a subclass overrides only the hooks it needs. Right after subscribing,
 * every hook runs once so a subclass draws the current state without waiting for the first event.
 * The block also holds a bindable HP value.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class BaseBlock : DynamicControl
{
	/// <summary>
	/// Backing store for HP; nothing in this class writes it, so its value comes from subclasses or
	/// bindings.
	/// </summary>
	private readonly Property<Int32> _privateHPProperty = new Property<Int32>();

	protected BaseBlock(String prefabPath)
		: base(prefabPath)
	{
	}

	public Property<Int32> HPProperty
	{
		get { return this._privateHPProperty; }
	}

	public Int32 HP
	{
		get { return this.HPProperty.GetValue(); }
		set { this.HPProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Each += here has a matching -= in Clean. A handler left subscribed keeps the block
		// referenced by the manager and keeps calling its hooks after Clean.
		Core.Game.BuildingManager.Changed += BuildingChanged;
		Core.Game.BuildingManager.QueueChanged += BuildingQueueChanged;
		Core.Game.BuildingManager.DestroyChanged += BuildingDestroyChanged;

		Core.Game.ResearchManager.Changed += ResearchChanged;
		Core.Game.ResearchManager.QueueChanged += ResearchQueueChanged;

		Core.Game.UnitsManager.QueueChanged += UnitQueueChanged;
		Core.Game.UnitsManager.Changed += UnitChanged;

		Core.Game.CityManager.CityChanged += CityChangedHandler;

		Core.Game.QuestManager.Changed += QuestChangedHandler;

		Core.Game.CraftManager.CraftChanged += CraftChangedHandler;
		Core.Game.TaskManager.Changed += TaskChangedHandler;
		Core.Game.UnitsManager.RecoveryChanged += RecoveryChangeHandler;
		Core.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangeHandler;


		// The initial pass runs after subscribing, so a change raised from here on is not missed
		// between the first draw and the first event.
		this.BuildingsUpdated();
		this.ResearchUpdated();
		this.HeroSkillUpdated();
		this.UnitsUpdated();
		this.QuestUpdated();
		this.CraftUpdated();
		this.TaskUpdated();
		this.RecoveryUpdate();
		this.RecoveryQueueUpdate();
		// When Data is null, CityUpdated is not called here and first runs on the next CityChanged
		// event.
		if (Data != null)
		{
			CityUpdated(Data.CityId);
		}
	}

	public override void Clean()
	{
		base.Clean();

		Core.Game.BuildingManager.Changed -= BuildingChanged;
		Core.Game.BuildingManager.QueueChanged -= BuildingQueueChanged;
		Core.Game.BuildingManager.DestroyChanged -= BuildingDestroyChanged;

		Core.Game.ResearchManager.Changed -= ResearchChanged;
		Core.Game.ResearchManager.QueueChanged -= ResearchQueueChanged;

		Core.Game.UnitsManager.QueueChanged -= UnitQueueChanged;
		Core.Game.UnitsManager.Changed -= UnitChanged;

		Core.Game.QuestManager.Changed -= QuestChangedHandler;
		Core.Game.TaskManager.Changed -= TaskChangedHandler;
		Core.Game.CityManager.CityChanged -= CityChangedHandler;

		Core.Game.CraftManager.CraftChanged -= CraftChangedHandler;
		Core.Game.UnitsManager.RecoveryChanged -= RecoveryChangeHandler;
		Core.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangeHandler;

	}

	/// <summary>
	/// The three building events carry the same signature and all collapse into a single
	/// BuildingsUpdated refresh.
	/// </summary>
	private void BuildingQueueChanged(UpdateTypes type, Int32 cityId, List<Int32> list)
	{
		this.BuildingsUpdated();
	}

	private void BuildingChanged(UpdateTypes type, Int32 cityId, List<Int32> list)
	{
		this.BuildingsUpdated();
	}

	private void BuildingDestroyChanged(UpdateTypes type, Int32 cityId, List<Int32> list)
	{
		this.BuildingsUpdated();
	}

	/// <summary>
	/// Empty hook; it runs once from CreateControls and then on every building change, queue change
	/// or destroy event.
	/// </summary>
	protected virtual void BuildingsUpdated()
	{
	}

	private void ResearchChanged(UpdateTypes type, List<ResearchType> list)
	{
		this.ResearchUpdated();
	}

	private void ResearchQueueChanged(UpdateTypes type, List<Int32> list)
	{
		this.ResearchUpdated();
	}

	protected virtual void ResearchUpdated()
	{
	}

	/// <summary>
	/// No manager event is wired to this hook here, so it runs only once from CreateControls.
	/// </summary>
	protected virtual void HeroSkillUpdated()
	{
	}

	private void UnitQueueChanged(UpdateTypes type, Int32 cityId, List<Int32> list)
	{
		this.UnitsUpdated();
	}

	private void UnitChanged(UpdateTypes type, Int32 cityId, List<UnitId> list)
	{
		this.UnitsUpdated();
	}

	protected virtual void UnitsUpdated()
	{
	}

	/// <summary>
	/// CityUpdated is the only hook that receives an argument: the city id taken from the event.
	/// </summary>
	private void CityChangedHandler(Int32 cityId)
	{
		CityUpdated(cityId);
	}

	protected virtual void CityUpdated(Int32 cityId)
	{
	}

	private void QuestChangedHandler(QuestEventData questEventData, QuestChangedType type)
	{
		QuestUpdated();
	}

	protected virtual void QuestUpdated()
	{
	}

	private void CraftChangedHandler(UpdateTypes type, Int32 v)
	{
		CraftUpdated();
	}

	protected virtual void CraftUpdated()
	{
	}

	private void TaskChangedHandler(UpdateTypes type, List<Int32> keys)
	{
		TaskUpdated();
	}

	protected virtual void TaskUpdated()
	{
	}

	/// <summary>
	/// Recovery changes and recovery queue changes go to two separate hooks, unlike units, where
	/// both events share UnitsUpdated.
	/// </summary>
	private void RecoveryChangeHandler(UpdateTypes type, Int32 cityId, List<UnitId> list)
	{
		RecoveryUpdate();
	}

	protected virtual void RecoveryUpdate()
	{
	}

	private void RecoveryQueueChangeHandler(UpdateTypes type, Int32 cityId, List<Int32> list)
	{
		RecoveryQueueUpdate();
	}

	protected virtual void RecoveryQueueUpdate()
	{
	}
}
