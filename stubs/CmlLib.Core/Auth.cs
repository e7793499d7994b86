// Stand-in for CmlLib.Core: the player's session. Only offline sessions exist here, in place of
// Microsoft sign-in; the UUID is derived from the name as Minecraft does for offline players.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CmlLib.Core.Auth
{
    public class MSession
    {
        public string Username { get; set; }
        public string UUID { get; set; }
        public string AccessToken { get; set; }

        public static MSession CreateOfflineSession(string username)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes("OfflinePlayer:" + username));
            hash[6] = (byte)((hash[6] & 0x0f) | 0x30);
            hash[8] = (byte)((hash[8] & 0x3f) | 0x80);
            return new MSession
            {
                Username = username,
                UUID = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant(),
                AccessToken = Guid.NewGuid().ToString("N")
            };
        }
    }
}
