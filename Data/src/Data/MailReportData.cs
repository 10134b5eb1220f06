/*
 * Turns the mail list of a socket event into report objects. ReportMailData reads its mail type
 * through the MailData base and builds at most one typed payload from the same node, leaving the
 * other payload properties null; alliance mails always get a battle payload. IsAttackerMine then
 * tells from which side the mail should be read.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;
using Server;

namespace Data
{
    public class MailReportEventData
    {
        public readonly List<ReportMailData> List = new List<ReportMailData>();

        public MailReportEventData(SocketEventData data)
        {
            // Mails without an "mal" array leave List empty; each entry is parsed as a
            // non-alliance mail.
            JSONArray array = data.GetArray("mal");
            if (array == null)
                return;

            foreach (var item in array)
            {
                List.Add(new ReportMailData(item));
            }
        }
    }

    public class ReportMailData : MailData
    {
        public bool IsFull { get; set; }

        /// <summary>
        /// The constructor sets only the property matching the mail type; the protected setters
        /// keep outside code from changing them.
        /// </summary>
        public SystemMailData System { get; protected set; }
        public BattleMailData Battle { get; protected set; }
        public AttackFailMailData AttackFail { get; protected set; }
        public SpyFailMailData SpyFail { get; protected set; }
        public ReinforceMailData Reinforce { get; protected set; }
        public ReinforceFailMailData ReinforceFail { get; protected set; }
        public AssaultFailMailData AssaultFail { get; protected set; }
        public LootMailData Loot { get; protected set; }
        public ResourcesMailData Resources { get; protected set; }

        public ReportMailData(JSONNode data, bool isAlliance = false) : base(data, isAlliance)
        {
            // Alliance mails skip the type switch and are always parsed as battle reports.
            if (isAlliance)
            {
                Battle = new BattleMailData(data);
                return;
            }
            // A MailType with no case here leaves every payload null.
            switch (Type)
            {
                case MailType.System:
                    System = new SystemMailData(data);
                    break;
                case MailType.Battle:
                    Battle = new BattleMailData(data);
                    break;
                case MailType.AttackFailure:
                    AttackFail = new AttackFailMailData(data);
                    break;
                case MailType.SpyFailure:
                    SpyFail = new SpyFailMailData(data);
                    break;
                case MailType.Reinforcement:
                    Reinforce = new ReinforceMailData(data);
                    break;
                case MailType.ReinforcementFailure:
                    ReinforceFail = new ReinforceFailMailData(data);
                    break;
                case MailType.AssaultFailure:
                    AssaultFail = new AssaultFailMailData(data);
                    break;
                case MailType.Loot:
                    Loot = new LootMailData(data);
                    break;
                case MailType.Resources:
                    Resources = new ResourcesMailData(data);
                    break;
            }
        }

        public bool IsAttackerMine
        {
            get
            {
                // For alliance mails the answer comes from AllianceType alone: only attack and
                // assault reports count as mine.
                if (IsAlliance)
                    return AllianceType == MessageType.AttackReport || AllianceType == MessageType.AssaultReport;
                // Every non-battle personal mail counts as mine.
                if (Type != MailType.Battle)
                    return true;
                
                // The constructor sets Battle for every Battle-typed non-alliance mail, so it is
                // not null here.
                var battle = Battle;
                // The attacker counts as mine unless this mail was sent to the defending side of a
                // battle, an espionage or an assault.
                return !(battle.Type == BattleMailType.Defense ||
                         battle.Type == BattleMailType.CounterEspionage ||
                         battle.Type == BattleMailType.AssaultDefence);
            }
        }
    }
}
