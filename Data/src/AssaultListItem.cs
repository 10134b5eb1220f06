/*
 * List row for one assault that binds names, avatars, counters, a timer, a progress value and a
 * direction arrow to an EZData prefab. CreateControls loads both avatars, subscribes to
 * AssaultUpdate and calls UpdateData; matching updates are merged into the held AssaultData and
 * redrawn, and Clean removes the subscription. FrameUpdate recomputes the timer text and progress
 * every frame, while UpdateData sets labels and arrow direction. Subclasses pass their own prefab
 * and override UpdateData or UpdateTime.
 */
using System;
using UnityEngine;
using EZData;

	public class AssaultListItem : DynamicControl
	{
		/// <summary>
		/// Raised by DetailsClick with this row's assault; nothing is raised when no handler is
		/// attached.
		/// </summary>
		public ParameterHandler<AssaultData> Clicked;
		/// <summary>
		/// Shared with subclasses and kept current by AssaultUpdateHandler through
		/// AssaultData.Update.
		/// </summary>
		protected AssaultData _assaultData;
		// region Property
		private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
		public Property<bool> ClickEffectEnableProperty
		{
			get { return _privateClickEffectEnableProperty; }
		}
		
		public bool ClickEffectEnable
		{
			get { return ClickEffectEnableProperty.GetValue(); }
			set { ClickEffectEnableProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<float> _privateProgressValueProperty = new Property<float>();
		public Property<float> ProgressValueProperty
		{
			get { return _privateProgressValueProperty; }
		}
		
		public float ProgressValue
		{
			get { return ProgressValueProperty.GetValue(); }
			set { ProgressValueProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateProgressStringProperty = new Property<string>();
		public Property<string> ProgressStringProperty
		{
			get { return _privateProgressStringProperty; }
		}
		
		public string ProgressString
		{
			get { return ProgressStringProperty.GetValue(); }
			set { ProgressStringProperty.SetValue(value); }
		}

		// region Property
		private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();
		public Property<string> ProgressSpriteProperty
		{
			get { return _privateProgressSpriteProperty; }
		}

		public string ProgressSprite
		{
			get { return ProgressSpriteProperty.GetValue(); }
			set { ProgressSpriteProperty.SetValue(value); }
		}

		// region Property
		private readonly Property<Texture2D> _privateImageLeftProperty = new Property<Texture2D>();
		public Property<Texture2D> ImageLeftProperty
		{
			get { return _privateImageLeftProperty; }
		}
		
		public Texture2D ImageLeft
		{
			get { return ImageLeftProperty.GetValue(); }
			set { ImageLeftProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<Texture2D> _privateImageRightProperty = new Property<Texture2D>();
		public Property<Texture2D> ImageRightProperty
		{
			get { return _privateImageRightProperty; }
		}
		
		public Texture2D ImageRight
		{
			get { return ImageRightProperty.GetValue(); }
			set { ImageRightProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<Vector3> _privateProgressSliderPositionProperty = new Property<Vector3>();
		public Property<Vector3> ProgressSliderPositionProperty
		{
			get { return _privateProgressSliderPositionProperty; }
		}
		
		public Vector3 ProgressSliderPosition
		{
			get { return ProgressSliderPositionProperty.GetValue(); }
			set { ProgressSliderPositionProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<Vector3> _privateProgressSliderScaleProperty = new Property<Vector3>();
		public Property<Vector3> ProgressSliderScaleProperty
		{
			get { return _privateProgressSliderScaleProperty; }
		}
		
		public Vector3 ProgressSliderScale
		{
			get { return ProgressSliderScaleProperty.GetValue(); }
			set { ProgressSliderScaleProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateUserFromProperty = new Property<string>();
		public Property<string> UserFromProperty
		{
			get { return _privateUserFromProperty; }
		}
		
		public string UserFrom
		{
			get { return UserFromProperty.GetValue(); }
			set { UserFromProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateUserToProperty = new Property<string>();
		public Property<string> UserToProperty
		{
			get { return _privateUserToProperty; }
		}
		
		public string UserTo
		{
			get { return UserToProperty.GetValue(); }
			set { UserToProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateAssaultMembersProperty = new Property<string>();
		public Property<string> AssaultMembersProperty
		{
			get { return _privateAssaultMembersProperty; }
		}
		
		public string AssaultMembers
		{
			get { return AssaultMembersProperty.GetValue(); }
			set { AssaultMembersProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateMilitaryCountProperty = new Property<string>();
		public Property<string> MilitaryCountProperty
		{
			get { return _privateMilitaryCountProperty; }
		}
		
		public string MilitaryCount
		{
			get { return MilitaryCountProperty.GetValue(); }
			set { MilitaryCountProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateTimeToAssaultStartLabelProperty = new Property<string>();
		public Property<string> TimeToAssaultStartLabelProperty
		{
			get { return _privateTimeToAssaultStartLabelProperty; }
		}
		
		public string TimeToAssaultStartLabel
		{
			get { return TimeToAssaultStartLabelProperty.GetValue(); }
			set { TimeToAssaultStartLabelProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<Vector3> _privateArrowScaleProperty = new Property<Vector3>();
		public Property<Vector3> ArrowScaleProperty
		{
			get { return _privateArrowScaleProperty; }
		}
		
		public Vector3 ArrowScale
		{
			get { return ArrowScaleProperty.GetValue(); }
			set { ArrowScaleProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<Vector3> _privateArrowPositionProperty = new Property<Vector3>();
		public Property<Vector3> ArrowPositionProperty
		{
			get { return _privateArrowPositionProperty; }
		}
		
		public Vector3 ArrowPosition
		{
			get { return ArrowPositionProperty.GetValue(); }
			set { ArrowPositionProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<int> _privateArrowWidthProperty = new Property<int>();
		public Property<int> ArrowWidthProperty
		{
			get { return _privateArrowWidthProperty; }
		}
		
		public int ArrowWidth
		{
			get { return ArrowWidthProperty.GetValue(); }
			set { ArrowWidthProperty.SetValue(value); }
		}
		
		/// <summary>
		/// Press start and end toggle the bound click highlight.
		/// </summary>
		public void PressStart() { ClickEffectEnable = true; }
		public void PressEnd() { ClickEffectEnable = false; }

		public void DetailsClick()
		{
			if (Clicked!=null) Clicked(_assaultData);
		}


		public string AssaultId { get { return _assaultData.Id; } }

		bool _progressLeftToRight;
		bool _arrowLeftToRight;

		/// <summary>
		/// Mirrors the progress slider by setting scale x to 1 or -1 and putting its x at the
		/// negative magnitude for left-to-right, the positive one otherwise. With x at 120,
		/// left-to-right gives scale 1 and x -120, the other way scale -1 and x 120; Abs makes
		/// repeated sets give the same result.
		/// </summary>
		protected bool ProgressLeftToRight
		{
			get { return _progressLeftToRight; }
			set
			{
				_progressLeftToRight = value;
				ProgressSliderScale = new Vector3(_progressLeftToRight ? 1 : -1, 1, 1);
				var position = ProgressSliderPosition;
				ProgressSliderPosition = new Vector3(Mathf.Abs(position.x) * (_progressLeftToRight ? -1 : 1), position.y, position.z);
			}

		}

		/// <summary>
		/// Mirrors the arrow the same way, but its x becomes 0 for left-to-right and ArrowWidth
		/// otherwise, so a flipped arrow is offset by its own width.
		/// </summary>
		protected bool ArrowLeftToRight
		{
			get { return _arrowLeftToRight; }
			set
			{
				_arrowLeftToRight = value;
				ArrowScale = new Vector3(_arrowLeftToRight ? 1 : -1, 1, 1);
				var v = ArrowPosition;
				ArrowPosition = new Vector3( _arrowLeftToRight ? 0 : ArrowWidth, v.y, v.z);
			}
		}

		/// <summary>
		/// Every row hears every assault update, so rows for other assaults return before touching
		/// their data.
		/// </summary>
		protected void AssaultUpdateHandler(AssaultData assaultData)
		{
			if (_assaultData.Id != assaultData.Id)
				return;

			_assaultData.Update(assaultData);
			UpdateData();
		}

		/// <summary>
		/// Unsubscribes the handler that CreateControls added, after the base cleanup.
		/// </summary>
		public override void Clean()
		{
			base.Clean();
			Core.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
		}

		protected void ForeignMarchChanged(UpdateTypes type, int cityId, int key)
		{
		}

		DateTime _changeStatusTime;
		DateTime _createTime;
		DateTime _currentTime;

		/// <summary>
		/// The default prefab gives a plain row; subclasses pass another prefab path.
		/// </summary>
		public AssaultListItem(AssaultData assault, string prefab = "Assault/AssaultListItem") : base(prefab)
		{
			_assaultData = assault;
		}

		protected override void FrameUpdate()
		{
			base.FrameUpdate();
			UpdateTime();
		}

		/// <summary>
		/// Runs every frame from FrameUpdate and stops once the panel is being cleaned.
		/// </summary>
		protected virtual void UpdateTime()
		{
			if (IsPanelCleaning) return;

			ProgressString = Helper.SecondsToString(_assaultData.RemainingTime, " ");
			// While travelling (SendToDestination) the bar fills as time runs out; otherwise it
			// drains. With RemainingTime equal to TotalTime it reads 0 when travelling and 1
			// otherwise, and at RemainingTime 0 it reads 1 and 0.
			ProgressValue = _assaultData.Status == Braredex.Vikings.Server.API.Dictionary.AssaultStatus.SendToDestination ? 1 - _assaultData.RemainingTime / _assaultData.TotalTime : 0 + _assaultData.RemainingTime / _assaultData.TotalTime;

			// A right-to-left arrow has its x reset to ArrowWidth every frame, so a later change
			// of the bound width is followed; the ArrowLeftToRight setter applies it only once.
			if (!ArrowLeftToRight)
			{
				var v = ArrowPosition;
				ArrowPosition = new Vector3(ArrowWidth, v.y, v.z);				
			}
		}
		
		/// <summary>
		/// Each avatar falls back to a built-in resource path when the photo is null or empty. A
		/// photo containing "http" anywhere is fetched into the image property by
		/// Helper.GetUserFBAvatar, and anything else is loaded with Resources.Load.
		/// </summary>
		protected override void CreateControls()
		{
			UserFrom = _assaultData.UserCreator.Name;
			UserTo = _assaultData.UserDestination.Name;
			string toImage = _assaultData.UserDestination.Photo;
			toImage = string.IsNullOrEmpty(toImage) ? "GUI/Avatars/avatar_0" : toImage;
			string fromImage = _assaultData.UserCreator.Photo;
			fromImage = string.IsNullOrEmpty(fromImage) ? "GUI/Avatars/avatar_0" : fromImage;

			if (toImage.IndexOf("http") >= 0)
			{
				Helper.GetUserFBAvatar(toImage, ImageRightProperty);
			}
			else
			{
				ImageRight = Resources.Load<Texture2D>(toImage);
			}

			if (fromImage.IndexOf("http") >= 0)
			{
				Helper.GetUserFBAvatar(fromImage, ImageLeftProperty);
			}
			else
			{
				ImageLeft = Resources.Load<Texture2D>(fromImage);
			}

			// Subscribed here and removed in Clean, so each created row must be cleaned to stop
			// receiving updates.
			Core.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;

			UpdateData();
		}

		/// <summary>
		/// The strings use NGUI markup: a hex colour tag, [b] for bold, a second colour for the
		/// numbers and [-] to pop a colour. With 3 of 5 marches, "3/" takes the inner colour and
		/// "5" the outer one after the first [-].
		/// </summary>
		protected virtual void UpdateData()
		{
			AssaultMembers = "[553615]" + Language.WarBloc_Dialog.ParticipantsOfOnslaught + " [b][8E0802]" + _assaultData.CurrentMarches + "/[-]" + _assaultData.MaxMarches + "[-][/b]";
			MilitaryCount = "[553615]" + Language.WarBloc_Dialog.Forces + " [b][8E0802]" + Helper.FormatNumberWithSeparator(_assaultData.CurrentUnits, 0, " ") + "/[-]" + Helper.FormatNumberWithSeparator(_assaultData.MaxUnits, 0, " ") + "[-][/b]";
			// Preparing points the arrow right-to-left with the time-until-start label; any other
			// status points it left-to-right with the time-to-arrival label.
			if (_assaultData.Status == Braredex.Vikings.Server.API.Dictionary.AssaultStatus.Preparing)
			{
				TimeToAssaultStartLabel = Language.WarBloc_Dialog.TimeUntilBeginningOfOnslaught;
				ArrowLeftToRight = false;
			}
			else
			{
				TimeToAssaultStartLabel = Language.WarBloc_Dialog.TimeBeforeArrivalToTarget;
				ArrowLeftToRight = true;
			}
			UpdateProgressState();
		}

		void UpdateProgressState()
		{
			if (IsPanelCleaning || !Instance) return;

			var bar = Instance.GetComponentInChildren<AnimatedProgressBar>();

			if (!bar) return;
		}

	}
