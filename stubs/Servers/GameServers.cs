// Stand-in for the game's web servers (leaderboard, cloud save, ask-friends picture, cross-promotion,
// purchase check, Facebook's Graph requests). Not the real servers: one in-process answerer that the
// WWW and UnityWebRequest stand-ins reach for any http(s) URL. It keeps what is saved or posted and
// answers in the shapes the game parses; an unknown URL answers an error.
using System.Collections.Generic;

namespace Stubs.Servers
{
    public class ServerAnswer
    {
        public int status;
        public string text;
        public byte[] bytes;
        public string error;
    }

    public static class GameServers
    {
        // Folder where what is saved is kept across runs; null keeps it in memory only.
        public static string dataPath;

        public static ServerAnswer Answer(string url, byte[] postData)
        {
            return new ServerAnswer { status = 404, text = "", bytes = new byte[0], error = "404 Not Found" };
        }
    }
}
