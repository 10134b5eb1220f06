using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Units of one kind: in a city, in a training queue (with its timer) or in a battle report
    /// (total, survived and lost).
    /// </summary>
    public class UnitData : TimerData
    {
        public UnitData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public override int TimerKey => QueueKey;
        public UnitId Id => (UnitId)GetCachedInt("uid");
        public int Count => GetCachedInt("c");
        public int QueueKey => GetCachedInt("qkk");
        public int Total => GetCachedInt("tt");
        public int Survived => GetCachedInt("sv");
        public int Lost => GetCachedInt("ls");
        public DictionaryInfo.Unit Unit => Core.Game.Dictionary.Units.ContainsKey(Id) ? Core.Game.Dictionary.Units[Id] : null;
    }
}
