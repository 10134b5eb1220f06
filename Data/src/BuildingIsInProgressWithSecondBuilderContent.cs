/*
 * Builds a vertical panel that shows the city's running construction and demolition jobs, and
 * rebuilds it whenever the user's boosts change. UpdatePanel reads the current city's
 * BuildingsQueue and DestroyQueue and picks a layout. With no job it schedules a close. With one
 * job and no Prosperity boost it shows one job block, an "or" block and a hire-second-builder
 * block; with one job and the boost it schedules a close. With two or more jobs it shows the first
 * two. Blocks are kept in fields and reused with new data, and the spacing and close button are
 * appended at the end of every update. The BoostChanged handler is attached in CreateControls and
 * removed in Clean.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingIsInProgressWithSecondBuilderContent : DynamicControl
{
	#region Fields

	private BuildingInProcessBlock _firstBlock;
	private BuildingInProcessBlock _secondBlock;
	private HireSecondBuilderBlock _hireSecondBuilderBlock;
	private BuildingInProgressOrBlock _orBlock;
	private BuildingInProgressCloseButton _closeButton;
	private VBorderSpacingControl _spacing;

	#endregion Fields

	#region Constructors

	public BuildingIsInProgressWithSecondBuilderContent() : base(null)
	{
	}

	#endregion Constructors

	#region Methods

	protected override void CreateControls()
	{
		base.CreateControls();
		_layoutType = LayoutType.Vertical;

		AddChild(new VBorderSpacingControl(6));
		AddChild<BuildingInProgressDescription>();

		UpdatePanel();
		// Each boost change reruns UpdatePanel, so this subscription must be undone in Clean.
		Core.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
	}

	private void UserManagerOnBoostChanged(UpdateTypes type, List<BoostType> data)
	{
		UpdatePanel();
	}

	public override void Clean()
	{
		// Detaches the handler attached in CreateControls, so boost changes no longer reach this
		// control.
		Core.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;
		base.Clean();
	}

	private void PanelClosedHandler(DynamicControl v)
	{
		UpdatePanel();
	}

	private void UpdatePanel()
	{
		var city = Core.Game.User.CurrentCity;

		// Closing is deferred three frames rather than immediate, and execution carries on, so the
		// spacing and close button below are still added.
		if (city.BuildingsQueue.Count == 0 && city.DestroyQueue.Count == 0)
		{
			Helper.WaitFrame(3, () => { PanelManager.Back(); });
		}

		// True when exactly one job exists in total, in either queue.
		if ((city.BuildingsQueue.Count == 1 && city.DestroyQueue.Count == 0) ||
		    (city.BuildingsQueue.Count == 0 && city.DestroyQueue.Count == 1))
		{
			// The Prosperity boost is what decides between offering a second builder and closing
			// the panel.
			var boostSecondBuilder = Core.Game.User.Boosts.ContainsKey(BoostType.Prosperity);
			if (!boostSecondBuilder)
			{
				// The single job is taken from whichever queue holds it.
				foreach (var keyValuePair in city.BuildingsQueue)
				{
					showOneInfoBlock(keyValuePair.Value);
					break;
				}

				foreach (var keyValuePair in city.DestroyQueue)
				{
					showOneInfoBlock(keyValuePair.Value);
					break;
				}
			}
			else
			{
				// A single job combined with the boost leaves nothing to offer here, so the panel
				// closes after three frames.
				Helper.WaitFrame(3, () => { PanelManager.Back(); });
			}
		}
		else if (city.BuildingsQueue.Count > 1)
		{
			var listBuildingData = new List<BuildingData>();
			foreach (var keyValuePair in city.BuildingsQueue)
			{
				listBuildingData.Add(keyValuePair.Value);
			}

			// Only the first two entries, in the dictionary's enumeration order, are shown. With
			// three queued builds, the third is left out.
			showTwoInfoBlocks(listBuildingData[0], listBuildingData[1]);
		}
		else if (city.BuildingsQueue.Count == 1 && city.DestroyQueue.Count == 1)
		{
			var listBuildingData = new List<BuildingData>();
			foreach (var keyValuePair in city.BuildingsQueue)
			{
				listBuildingData.Add(keyValuePair.Value);
			}

			foreach (var keyValuePair in city.DestroyQueue)
			{
				listBuildingData.Add(keyValuePair.Value);
			}

			showTwoInfoBlocks(listBuildingData[0], listBuildingData[1]);
		}
		else if (city.DestroyQueue.Count > 1)
		{
			var listBuildingData = new List<BuildingData>();
			foreach (var keyValuePair in city.DestroyQueue)
			{
				listBuildingData.Add(keyValuePair.Value);
			}

			showTwoInfoBlocks(listBuildingData[0], listBuildingData[1]);
		}

		// Created once and reused. Each update adds it again as the last child, after the job
		// blocks.
		if (_closeButton == null)
		{
			_closeButton = new BuildingInProgressCloseButton();
		}

		if (_spacing == null)
		{
			_spacing = new VBorderSpacingControl(16);
		}

		AddChild(_spacing);
		AddChild(_closeButton);
	}

	/// <summary>
	/// Reuses or creates the first job block, then discards the second block with Clean so a later
	/// two-job update rebuilds it. The "or" block and the hire block are created only the first
	/// time.
	/// </summary>
	private void showOneInfoBlock(BuildingData data)
	{
		if (_firstBlock == null)
		{
			_firstBlock = new BuildingInProcessBlock(data);
		}
		else
		{
			_firstBlock.UpdateData(data);
		}

		AddChild(_firstBlock);
		if (_secondBlock != null)
		{
			_secondBlock.Clean();
			_secondBlock = null;
		}

		if (_orBlock == null)
		{
			_orBlock = new BuildingInProgressOrBlock();
		}

		AddChild(_orBlock);

		if (_hireSecondBuilderBlock == null)
		{
			_hireSecondBuilderBlock = new HireSecondBuilderBlock();
		}

		AddChild(_hireSecondBuilderBlock);
	}

	/// <summary>
	/// The hire block is cleaned and nulled, so showOneInfoBlock creates a new one if the queue
	/// later drops back to one job.
	/// </summary>
	private void showTwoInfoBlocks(BuildingData data, BuildingData secondData)
	{
		if (_firstBlock == null)
		{
			_firstBlock = new BuildingInProcessBlock(data);
		}
		else
		{
			_firstBlock.UpdateData(data);
		}

		if (_secondBlock == null)
		{
			_secondBlock = new BuildingInProcessBlock(secondData);
		}
		else
		{
			_secondBlock.UpdateData(secondData);
		}

		if (_hireSecondBuilderBlock != null)
		{
			_hireSecondBuilderBlock.Clean();
			_hireSecondBuilderBlock = null;
		}

		AddChild(_firstBlock);
		// A new spacing control is created on every call, unlike the cached _spacing field.
		AddChild(new VBorderSpacingControl((16)));
		AddChild(_secondBlock);
	}

	#endregion Methods
}
