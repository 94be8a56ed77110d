// Stands in for the cloud platform's token service: issues and checks the HS256 JWT access tokens the program
// decodes with System.IdentityModel.Tokens.Jwt (BusinessL/Utilities.TextAndIds.cs TokenDecode strips exactly the header
// {"alg":"HS256","typ":"JWT"}, so no other header field may be added).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Backend
{
    internal static class Jwt
    {
        const string HeaderJson = "{\"alg\":\"HS256\",\"typ\":\"JWT\"}";

        public static string Issue(JObject payload, byte[] key)
        {
            string signingInput = Encode(Encoding.UTF8.GetBytes(HeaderJson)) + "." + Encode(Encoding.UTF8.GetBytes(payload.ToString(Formatting.None)));
            return signingInput + "." + Encode(Sign(signingInput, key));
        }

        /// <summary>The payload of a well-formed token signed with key, or null. Expiry is left to the caller.</summary>
        public static JObject Read(string token, byte[] key)
        {
            string[] parts = (token ?? string.Empty).Trim().Split('.');
            if (parts.Length != 3)
            {
                return null;
            }
            try
            {
                if (Encoding.UTF8.GetString(Decode(parts[0])) != HeaderJson)
                {
                    return null;
                }
                byte[] expected = Sign(parts[0] + "." + parts[1], key);
                byte[] given = Decode(parts[2]);
                int difference = expected.Length ^ given.Length;
                for (int i = 0; i < expected.Length && i < given.Length; i++)
                {
                    difference |= expected[i] ^ given[i];
                }
                return difference == 0 ? JObject.Parse(Encoding.UTF8.GetString(Decode(parts[1]))) : null;
            }
            catch (Exception ex) when (ex is FormatException || ex is JsonException)
            {
                return null;
            }
        }

        static byte[] Sign(string signingInput, byte[] key)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.ASCII.GetBytes(signingInput));
            }
        }

        static string Encode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        static byte[] Decode(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }
    }
}
