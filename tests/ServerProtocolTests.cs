/*
 * Tests the client's wire layer. One test checks the JSON that RequestBuilder prints, both in
 * insertion order and key-sorted, with string escaping. The other writes one framed body from a
 * loopback listener to a SocketConnection and calls its Update by hand until ProcessMessage events
 * arrive.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Server;
using SimpleJson;
using UnityEngine;
using Xunit;

public class ServerProtocolTests
{
    [Fact]
    public void RequestBuilderPrintsCompactAndKeySortedJson()
    {
        var material = new JSONClass();
        material["mid"] = 4;
        material["c"] = 2;
        var materials = new JSONArray();
        materials.Add(material);
        var request = BasePlugin.RequestBuilder.Build("crf.arm").AddParam("cid", 12)
            .AddParam("name", "Ragnar \"Red\"\n").AddParam("mtr", materials).AddParam("big", 4294967298L);

        // ToString keeps the order the params were added, with "e" from Build first; the quotes
        // and the newline come out escaped.
        Assert.Equal("[{\"e\":\"crf.arm\",\"cid\":12,\"name\":\"Ragnar \\\"Red\\\"\\n\",\"mtr\":[{\"mid\":4,\"c\":2}],\"big\":2}]", request.ToString());
        // ToSortedString orders the keys alphabetically at every level, inside the nested material
        // object too.
        Assert.Equal("[{\"big\":2,\"cid\":12,\"e\":\"crf.arm\",\"mtr\":[{\"c\":2,\"mid\":4}],\"name\":\"Ragnar \\\"Red\\\"\\n\"}]", request.ToSortedString());
        Assert.Equal("Ragnar \"Red\"\n", JSON.Parse(request.ToString())[0]["name"].Value);
    }

    [Fact]
    public void SeveralObjectsInOneFrameArriveAsOneEventEach()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // connect.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var gameObject = new GameObject("connection");
        typeof(Core).GetProperty("Params").SetValue(null, gameObject.AddComponent<Parameters>());
        var connection = gameObject.AddComponent<SocketConnection>();
        var received = new List<string>();
        connection.ProcessMessage += args => received.Add(args.Event.ActionField + ":" + args.Event.GetInt("uid"));
        Assert.True(connection.BalanserConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));

        using (var server = listener.AcceptTcpClient())
        {
            var body = Encoding.UTF8.GetBytes("[{\"e\":\"scl.atn\",\"uid\":7},{\"uid\":8},{\"e\":\"gam.stt\"}]");
            // The header is four zero bytes and then one byte with the body length, which fits
            // because this body is under 256 bytes.
            server.GetStream().Write(new byte[] { 0, 0, 0, 0, (byte)body.Length });
            server.GetStream().Write(body);
            var update = typeof(SocketConnection).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
            // Update runs on the test thread, at most 250 times 20 ms (about 5 s), and stops once
            // two events have arrived.
            for (int i = 0; i < 250 && received.Count < 2; i++)
            {
                Thread.Sleep(20);
                update.Invoke(connection, null);
            }
        }
        connection.Disconnect();
        listener.Stop();
        // The middle object has no "e" and raises no event; for the missing uid of gam.stt, GetInt
        // reads 0.
        Assert.Equal(new[] { "scl.atn:7", "gam.stt:0" }, received);
    }
}
