/*
 * Wraps a Discord Rich Presence client: Initialize connects with an application id and logs
 * readiness and errors to the console, UpdatePresence replaces the shown activity, and Dispose
 * closes the connection.
 */
using System;
using DiscordRPC;
using DiscordRPC.Logging;

namespace MedievalSMP
{
    internal class DiscordRPC
    {
        private DiscordRpcClient client;

        public void Initialize(string clientId)
        {
            client = new DiscordRpcClient(clientId);

            // Only warnings and errors from the library reach the console.
            client.Logger = new ConsoleLogger() { Level = LogLevel.Warning };

            client.OnReady += (sender, e) =>
            {
                Console.WriteLine("Connected to Discord as " + e.User.Username);
            };

            client.OnError += (sender, e) =>
            {
                Console.WriteLine("Discord RPC Error: " + e.Message);
            };

            client.Initialize();
        }

        public void UpdatePresence(string details, string state, string largeImageKey = null, string largeImageText = null)
        {
            // Calls made before Initialize are silently ignored.
            if (client == null) return;

            client.SetPresence(new RichPresence
            {
                Details = details,
                State = state,
                Assets = new Assets()
                {
                    LargeImageKey = largeImageKey,
                    LargeImageText = largeImageText
                }
            });
        }

        /// <summary>
        /// Does nothing if Initialize was never called.
        /// </summary>
        public void Dispose()
        {
            client?.Dispose();
        }
    }
}
