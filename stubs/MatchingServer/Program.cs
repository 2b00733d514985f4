// Stand-in for the game's matching server: answers ServerMessenger's request with the first
// `count` players that the players file keeps under the replay key, as {"player":[...]}.
// Usage: MatchingServer <loopback address> <port> <players file>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

public static class Program
{
    public static void Main(string[] args)
    {
        JsonObject players = JsonNode.Parse(File.ReadAllText(args[2])).AsObject();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://" + args[0] + ":" + args[1] + "/");
        listener.Start();
        Console.WriteLine("MatchingServer - Listening on http://" + args[0] + ":" + args[1] + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string key = context.Request.QueryString["replayDataKey"] ?? "";
            int count;
            int.TryParse(context.Request.QueryString["count"], out count);
            JsonArray found = players[key] as JsonArray ?? new JsonArray();
            JsonArray answer = new JsonArray(found.Take(count).Select(player => player.DeepClone()).ToArray());
            byte[] body = Encoding.UTF8.GetBytes(new JsonObject { ["player"] = answer }.ToJsonString());
            Console.WriteLine("MatchingServer - " + key + " x" + count + ": " + answer.Count + " players");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
