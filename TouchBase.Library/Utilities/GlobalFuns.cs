using System;
using System.Security.Cryptography;
using System.Text;

namespace TouchBase.Library.Utilities
{
    public static partial class GlobalFuns
    {
        const string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        // A random id of the given length made of letters and digits (used as Cashfree customer_id).
        public static string CreateRandomCustomerID(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            StringBuilder sb = new StringBuilder(length);
            foreach (byte b in bytes) sb.Append(Chars[b % Chars.Length]);
            return sb.ToString();
        }
    }
}
