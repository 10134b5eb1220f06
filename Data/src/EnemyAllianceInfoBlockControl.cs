/*
 * Builds a read-only card for another clan from the AllianceData handed to the constructor. Each
 * shown field is a string Property holder with an accessor for binding and a plain string wrapper
 * that reads and writes through the same holder. The constructor only stores the data, and
 * CreateControls does all the filling: fixed localized captions first, then values taken from the
 * data, then the crest, then a final Update. Values are copied once, so later changes to the
 * AllianceData object are not picked up by any code here.
 */
using Data;
using EZData;
using static Language;

/// <summary>
/// Read-only card with another clan's name, crest, leader, power, rating, members, type, language
/// and description.
/// </summary>
public class EnemyAllianceInfoBlockControl : AllianceItemWithCrest
{
        /// <summary>
        /// Read only inside CreateControls; a null value would fail there at the first member
        /// access, not in the constructor.
        /// </summary>
        private readonly AllianceData _allianceData;
        /// <summary>
        /// Caption fields get fixed localized labels, while value fields get text derived from
        /// _allianceData; each holder is paired below with a Property accessor and a string
        /// wrapper.
        /// </summary>
        private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
        private readonly Property<string> _privateLeaderCaptionProperty = new Property<string>();
        private readonly Property<string> _privateLeaderValueProperty = new Property<string>();
        private readonly Property<string> _privatePowerCaptionProperty = new Property<string>();
        private readonly Property<string> _privatePowerValueProperty = new Property<string>();
        private readonly Property<string> _privateRatingValueProperty = new Property<string>();
        private readonly Property<string> _privateRatingCaptionProperty = new Property<string>();
        private readonly Property<string> _privateClanTypeCaptionProperty = new Property<string>();
        private readonly Property<string> _privateClanTypeValueProperty = new Property<string>();
        private readonly Property<string> _privateLanguageValueProperty = new Property<string>();
        private readonly Property<string> _privateLanguageCaptionProperty = new Property<string>();
        private readonly Property<string> _privateMembersValueProperty = new Property<string>();
        private readonly Property<string> _privateMembersCaptionProperty = new Property<string>();
        private readonly Property<string> _privateDescriptionProperty = new Property<string>();
        
		/// <summary>
		/// Passes the layout path to the base class and stores the data without reading it, so
		/// every property stays unset until CreateControls runs.
		/// </summary>
		public EnemyAllianceInfoBlockControl(AllianceData allianceData) : base("AlliancePanel/EnemyAllianceInfoBlockControl") {
            _allianceData = allianceData;
        }
        
        /// <summary>
        /// Bindings use this accessor, while code uses the AllianceName wrapper; both reach the
        /// same holder, so a value set through one is the value read through the other.
        /// </summary>
        public Property<string> AllianceNameProperty {
		    get { return _privateAllianceNameProperty; }
		}

		public string AllianceName {
		    get { return AllianceNameProperty.GetValue(); }
		    set { AllianceNameProperty.SetValue(value); }
		}

		public Property<string> LeaderCaptionProperty {
		    get { return _privateLeaderCaptionProperty; }
		}

		public string LeaderCaption {
		    get { return LeaderCaptionProperty.GetValue(); }
		    set { LeaderCaptionProperty.SetValue(value); }
		}

		public Property<string> LeaderValueProperty {
		    get { return _privateLeaderValueProperty; }
		}

		public string LeaderValue {
		    get { return LeaderValueProperty.GetValue(); }
		    set { LeaderValueProperty.SetValue(value); }
		}

		public Property<string> PowerCaptionProperty {
		    get { return _privatePowerCaptionProperty; }
		}

		public string PowerCaption {
		    get { return PowerCaptionProperty.GetValue(); }
		    set { PowerCaptionProperty.SetValue(value); }
		}

		public Property<string> PowerValueProperty {
		    get { return _privatePowerValueProperty; }
		}

		public string PowerValue {
		    get { return PowerValueProperty.GetValue(); }
		    set { PowerValueProperty.SetValue(value); }
		}

		public Property<string> RatingValueProperty {
		    get { return _privateRatingValueProperty; }
		}

		public string RatingValue {
		    get { return RatingValueProperty.GetValue(); }
		    set { RatingValueProperty.SetValue(value); }
		}

		public Property<string> RatingCaptionProperty {
		    get { return _privateRatingCaptionProperty; }
		}

		public string RatingCaption {
		    get { return RatingCaptionProperty.GetValue(); }
		    set { RatingCaptionProperty.SetValue(value); }
		}

		public Property<string> ClanTypeCaptionProperty {
		    get { return _privateClanTypeCaptionProperty; }
		}

		public string ClanTypeCaption {
		    get { return ClanTypeCaptionProperty.GetValue(); }
		    set { ClanTypeCaptionProperty.SetValue(value); }
		}

		public Property<string> ClanTypeValueProperty {
		    get { return _privateClanTypeValueProperty; }
		}

		public string ClanTypeValue {
		    get { return ClanTypeValueProperty.GetValue(); }
		    set { ClanTypeValueProperty.SetValue(value); }
		}

		public Property<string> LanguageValueProperty {
		    get { return _privateLanguageValueProperty; }
		}

		public string LanguageValue {
		    get { return LanguageValueProperty.GetValue(); }
		    set { LanguageValueProperty.SetValue(value); }
		}

		public Property<string> LanguageCaptionProperty {
		    get { return _privateLanguageCaptionProperty; }
		}

		public string LanguageCaption {
		    get { return LanguageCaptionProperty.GetValue(); }
		    set { LanguageCaptionProperty.SetValue(value); }
		}

		public Property<string> MembersValueProperty {
		    get { return _privateMembersValueProperty; }
		}

		public string MembersValue {
		    get { return MembersValueProperty.GetValue(); }
		    set { MembersValueProperty.SetValue(value); }
		}

		public Property<string> MembersCaptionProperty {
		    get { return _privateMembersCaptionProperty; }
		}

		public string MembersCaption {
		    get { return MembersCaptionProperty.GetValue(); }
		    set { MembersCaptionProperty.SetValue(value); }
		}

		public Property<string> DescriptionProperty {
		    get { return _privateDescriptionProperty; }
		}

		public string Description {
		    get { return DescriptionProperty.GetValue(); }
		    set { DescriptionProperty.SetValue(value); }
		}

        /// <summary>
        /// Fixed width of 740 with no preferred height, since the height is flexible and follows
        /// the description.
        /// </summary>
        public override Point PreferableSize {
            get { return new Point(740, 0, 0); }
        }

        /// <summary>
        /// Base setup runs first, so the base class is prepared before any property or the crest is
        /// set.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            IsFlexibleHeight = true;

            // The captions depend only on the language tables and not on the clan data, so they
            // read the same for every clan.
            LeaderCaption = AnotherAlliance_Information_Dialog.LeaderOfClan;
            PowerCaption = AnotherAlliance_Information_Dialog.Power;
            RatingCaption = AnotherAlliance_Information_Dialog.PositionInRating;
            MembersCaption = AnotherAlliance_Information_Dialog.Participants;
            ClanTypeCaption = AnotherAlliance_Information_Dialog.TypeOfClan;
            LanguageCaption = AnotherAlliance_Information_Dialog.LanguageOfClan;

            // The tag is shown in brackets before the name, as "[TAG] Name".
            AllianceName = "[" + _allianceData.Tag + "] " + _allianceData.Name;
            // The leader's display name comes from DataHelper rather than from a field read
            // directly here.
            LeaderValue = DataHelper.GetUserName(_allianceData.Leader);
            // The rating place is shown as a bare number with no separators or suffix, so place 5
            // shows as "5".
            RatingValue = _allianceData.RatingPlace.ToString();
            // Power is shown with no decimals and commas between thousands, so 1234567 becomes
            // "1,234,567".
            PowerValue = Helper.FormatNumberWithSeparator(_allianceData.Power, 0, ",");
            // Only the current member count is shown, not the maximum.
            MembersValue = _allianceData.MembersCount.ToString();
            // Any status other than Open shows the Closed label, so only AllianceStatusType.Open
            // yields the Opened text.
            ClanTypeValue = _allianceData.AllianceStatus == Braredex.Vikings.Server.API.AllianceStatusType.Open ? Alliance_PlayerNotIn_Dialog.Opened : Alliance_PlayerNotIn_Dialog.Closed;
            // The clan's stored language value is turned into a readable name through
            // LanguageInitializer.
            LanguageValue = LanguageInitializer.getLanguageName(_allianceData.Language);

            // The description is copied without formatting or trimming, and because the card's
            // height is flexible, its length decides how tall the card ends up.
            Description = _allianceData.Description;

            // The crest is set up before the final Update so the layout includes it.
            InitCrest(_allianceData.Gerb);

            // Runs once, after every value and the crest are set, so a single refresh covers all
            // of them.
            Update();
        }
}
