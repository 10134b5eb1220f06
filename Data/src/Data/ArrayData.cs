/*
 * Builds a list of data objects from a JSON array, creating each element by reflection. Element
 * types deriving from TimerData receive the receive time as a second constructor argument; all
 * others receive only the node.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class ArrayData<T> where T : BaseData
    {
        public readonly List<T> List = new List<T>();

        public ArrayData(JSONNode data) : this(data, default(DateTime))
        {
        }

        public ArrayData(JSONNode data, DateTime receiveTime = default(DateTime))
        {
            JSONArray array = data.AsArray;
            // A non-array node yields an empty list.
            if (array == null)
                return;
            for (int i = 0; i < array.Count; i++)
            {
                JSONNode n = array[i];
                T t;
                if (typeof(T).IsSubclassOf(typeof(TimerData)))
                {
                    // T needs a public constructor taking (JSONNode, DateTime) here, or (JSONNode)
                    // in the branch below; Activator throws if the matching one is missing.
                    t = (T)Activator.CreateInstance(typeof(T), new object[] { n, receiveTime });
                }
                else
                {
                    t = (T)Activator.CreateInstance(typeof(T), new object[] { n });
                }
                List.Add(t);
            }
        }

        public T this[int index]
        {
            get
            {
                return List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return List.Count;
            }
        }
    }
}
