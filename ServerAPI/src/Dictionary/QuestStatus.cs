/*
 * Numbers the states of a quest, with 0 meaning unset.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
public enum QuestStatus
{
Undefined = 0,
Active = 1,
Completed = 2,
Closed = 3,
}
}
