/*
 * Holds one received socket message: its JSON payload, type, ids and parameters, with the receive
 * time stamped at construction. Setting Data caches the payload's "e" field as ActionField. The
 * typed getters all read through GetNode and return 0 or null when the payload, the name or the
 * key is missing. SocketMessageEventArgs carries one instance to event handlers.
 */
using System;
using SimpleJson;
namespace Server
{
    public class SocketEventData
    {
        JSONNode mData;
        
        public SocketEventType Type;
        public int Id;
        public int FunctionId;

        public JSONArray Parameters;

        public string ActionField { get; private set; }

        public DateTime ReceiveTime { get; private set; }

        public SocketEventData()
        {
            ReceiveTime = System.DateTime.Now;
        }

        public JSONNode Data { 
            get 
            {
                return mData;
            } 
            set
            {
                mData = value; 
                // Assigning null keeps the earlier ActionField instead of clearing it.
                if (mData == null) return;
                ActionField = GetString("e");
            } 
        }


        public int GetInt(string param)
        {
            var outVal = GetNode(param);
            // A missing key gives 0, the same as a stored 0.
            return outVal != null ? outVal.AsInt : 0;
        }

        public float GetFloat(string param)
        {
            var outVal = GetNode(param);
            return outVal != null ? outVal.AsFloat : 0;
        }

        public string GetString(string param)
        {
            var outVal = GetNode(param);
            return outVal != null ? outVal.Value : null;
        }

        public JSONArray GetArray(string param)
        {
            var outVal = GetNode(param);
            return outVal != null ? outVal.AsArray : null;
        }


        private JSONNode GetNode(string param)
        {
            // An empty or null name is treated like an absent key.
            if(mData == null || string.IsNullOrEmpty(param)) return null;
            if (!mData.ContainsKey(param)) return null;

            return mData[param];
        }

         
    }

    public class SocketMessageEventArgs : System.EventArgs
    {
        public SocketMessageEventArgs(SocketEventData jo) 
        {
            Event = jo;
        }

        public SocketEventData Event { get; private set; }
    }
}
