/*
 * Parses the balancer login reply into the user id, chosen server id, token, avatar flag and
 * Facebook connection string, plus the list of game servers with host and port. GetServer finds an
 * entry in that list by id.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
	public class BalancerLoginData
	{
		public readonly List<BalancerLoginServer> Servers = new List<BalancerLoginServer>();

		public BalancerLoginData(SocketEventData data)
		{
			UserId = data.Data["uid"].AsInt;
			ServerId = data.Data["sid"].AsInt;
			Token = data.Data["tn"].Value;
			UseFbAvatar = data.Data["av"].AsBool;
			FbConnect = data.Data["fb"].Value;

			var serverList = data.Data["sct"].AsArray;
			foreach (JSONNode node in serverList)
			{
				Servers.Add(new BalancerLoginServer(node["id"].AsInt, node["host"].Value, node["port"].AsInt));
			}
		}

		public int UserId { get; private set; }
		public int ServerId { get; set; }
		public string Token { get; private set; }
		public bool UseFbAvatar { get; private set; }
		public string FbConnect { get; private set; }

		public BalancerLoginServer GetServer(int id)
		{
			// Scans the list in order and returns the first server with the id, or null when no
			// entry matches; ServerId can be reassigned to pick another one.
			for (int i = 0, n = Servers.Count; i < n; ++i)
			{
				var server = Servers[i];
				if (server.Id != id)
					continue;

				return server;
			}

			return null;
		}
	}

	public class BalancerLoginServer
	{
		public BalancerLoginServer(int id, string host, int port)
		{
			Id = id;
			Host = host;
			Port = port;
		}

		public int Id { get; private set; }
		public string Host { get; private set; }
		public int Port { get; private set; }
	}
}
