/*
 * One side of a battle or mail report. Identity, gains and wall value are read lazily from keys,
 * while Units is built once in the constructor from the same node. Boosts, bonuses, presents and
 * the hero are parsed from nested keys when accessed.
 */
using System;
using SimpleJson;

namespace Data
{
    public class BattlePartyData : BaseData
    {
        public BattlePartyData(JSONNode data) : base(data)
        {
            // The unit data gets the local time of parsing as its receive time, not a time carried
            // in the message.
            Units = new UnitEventData(data, DateTime.Now);
        }

        public int Type
        {
            get
            {
                return GetCachedInt("pid");
            }
        }

        public int MarchKey
        {
            get
            {
                return GetCachedInt("mkk");
            }
        }

        public UserData User
        {
            get
            {
                return GetCached<UserData>("usr");
            }
        }

        public int ReceivePower
        {
            get
            {
                return GetCachedInt("pwr");
            }
        }

        public int ReceiveXp
        {
            get
            {
                return GetCachedInt("xp");
            }
        }

		public int WallDefence
		{
			get
			{
				return GetCachedInt("w");
			}
		}

        public UnitEventData Units
        {
            get;
            // Protected setter: only this class and its subclasses can replace the unit data.
            protected set;
        }

		public ArrayData<BoostData> Boosts
		{
			get
			{
				return GetCached<ArrayData<BoostData>>("bst");
			}
		}

		public BattleBonusesData Bonuses
		{
			get
			{
				return GetCached<BattleBonusesData>("bns");
			}
		}

		public ArrayData<PresentData> Presents
		{
			get
			{
				return GetCached<ArrayData<PresentData>>("prs");
			}
		}

        public HeroData Hero
        {
            get
            {
                return GetCached<HeroData>("her");
            }
        }
    }
}
