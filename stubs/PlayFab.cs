// Stand-in for the game server (PlayFab) that the game's own client (PlayfabManager, PlayfabHelper)
// talks to. Its records, each registered invite code with the number of friends who used it since
// its owner last asked, are one JSON file named by the GAME_SERVER setting (server.json in the data
// folder without it), so two data folders on one file are two players. Each code sent is written to
// playfab.log with the server's answer.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabServer
    {
        /// <summary>Environment setting naming the server's records file.</summary>
        const string ServerFileSetting = "GAME_SERVER";

        static string FilePath
        {
            get
            {
                string file = Environment.GetEnvironmentVariable(ServerFileSetting);
                return string.IsNullOrEmpty(file) ? Path.Combine(Application.persistentDataPath, "server.json") : file;
            }
        }

        static Dictionary<string, int> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath))
            : new Dictionary<string, int>();

        static void Save(Dictionary<string, int> codes) => File.WriteAllText(FilePath, JsonConvert.SerializeObject(codes, Formatting.Indented));

        /// <summary>A player's code; a known code keeps what it is owed.</summary>
        public static void RegisterCode(string code)
        {
            var codes = Load();
            if (!codes.ContainsKey(code))
            {
                codes[code] = 0;
                Save(codes);
            }
        }

        /// <summary>The friends who used the code since the last call; the count starts again.</summary>
        public static int TakeInvites(string code)
        {
            var codes = Load();
            codes.TryGetValue(code, out int friends);
            if (friends > 0)
            {
                codes[code] = 0;
                Save(codes);
            }
            return friends;
        }

        /// <summary>A friend's code sent by the player with playerCode: accepted when another player registered it.</summary>
        public static bool UsingCode(string code, string playerCode)
        {
            var codes = Load();
            bool accepted = code != playerCode && codes.ContainsKey(code);
            if (accepted)
            {
                codes[code]++;
                Save(codes);
            }
            ServiceLog.Append(ServiceLog.PlayFab, "PlayFab: UsingCode " + code + (accepted ? " accepted" : " refused"));
            return accepted;
        }
    }
}
