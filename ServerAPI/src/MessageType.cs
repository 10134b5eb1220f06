/*
 * Message kinds: eight originals numbered implicitly from Undefined 0 to CooperativeBattleDefence
 * 7, then client names that either take explicit values 8 to 27 or equal one of the originals.
 */
namespace Braredex.Vikings.Server.API
{
    public enum MessageType
    {
        Undefined,
        RequestSent,
        RequestRecieved,
		Wall,
        BattleAttack,
        BattleDefence,
        CooperativeBattleAttack,
        CooperativeBattleDefence,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        AllianceAssaultAttackMine = 8,
        AllianceAttackEnemy = 9,
        AllianceAttackMine = 10,
        AllianceSpyEnemy = 11,
        ArmyOvertakeAttacker = 12,
        ArmyOvertakeDefender = 13,
        AttackLose = 14,
        AttackWin = 15,
        AttackerNotServed = 16,
        DefMemberMsg = 17,
        DefendLose = 18,
        DefendWin = 19,
        Dispatch = 20,
        IncomingAttack = 21,
        IncomingFist = 22,
        InfoDefence = 23,
        OvertakeAttacker = 24,
        OvertakeDefender = 25,
        SpyAttacker = 26,
        SpyDefender = 27,
        /// <summary>
        /// Every name from here on shares an original's value, so Enum.ToString on a shared value
        /// such as 2 may return any of its names, and parsing maps each of them to that one value.
        /// </summary>
        Accept = RequestRecieved,
        AllianceAttack = BattleAttack,
        AllianceDefense = BattleDefence,
        AllianceInvite = RequestRecieved,
        AllianceJoinRequest = RequestRecieved,
        AllianceOnslaughtAttack = CooperativeBattleAttack,
        AllianceOnslaughtDefense = CooperativeBattleDefence,
        AllianceSendRequest = RequestSent,
        AssaultReport = CooperativeBattleAttack,
        AttackReport = BattleAttack,
        /// <summary>
        /// Cancel equals RequestSent, 1, the same as SENT.
        /// </summary>
        Cancel = RequestSent,
        Incoming = RequestRecieved,
        Outcoming = RequestSent,
        RECEIVED = RequestRecieved,
        RequestToUser = RequestSent,
        SENT = RequestSent,
    }
}
