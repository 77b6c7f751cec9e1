/*
 * Computes MD5 digests of a string, byte array or stream as 32 lowercase hex characters and checks
 * them against an expected hash. Each Verify hashes its input with the matching Get and compares
 * the two case-insensitively. A new MD5 object is created for every call, so nothing is shared
 * between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Engine
{
    public static class MD5Hash
    {
        // Hash an input string and return the hash as
        // a 32 character hexadecimal string.
        public static string Get(string input)
        {
            // Text becomes bytes through Encoding.Default, so a stored hash only matches if it was
            // made from the same byte encoding of the text.
            return Get(System.Text.Encoding.Default.GetBytes(input));
        }

        // Hash an input byte array and return the hash as
        // a 32 character hexadecimal string.
        public static string Get(byte[] input)
        {
            // Create a new instance of the MD5 object.
            byte[] data;
            using (MD5 md5Hasher = MD5.Create())
            {
                // Compute the hash.
                data = md5Hasher.ComputeHash(input);
            }

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes each of the 16 digest bytes as two zero-padded lowercase hex digits,
                // so 0x0A becomes 0a and the result is always 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        // Hash an input stream and return the hash as
        // a 32 character hexadecimal string.
        public static string Get(System.IO.Stream stream)
        {
            // Create a new instance of the MD5 object.
            byte[] data;
            using (MD5 md5Hasher = MD5.Create())
            {
                // Compute the hash.
                data = md5Hasher.ComputeHash(stream);
            }

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // ComputeHash reads the stream from its current position to the end, so the caller
                // must rewind it to hash all of it, and the stream is left at its end.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        // Verify a hash against a string.
        public static bool Verify(string input, string hash)
        {
            // Hash the input.
            string hashOfInput = Get(input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // Case is ignored, so an expected hash written with 0A still matches 0a. A null hash
            // compares unequal and gives false.
            return (0 == comparer.Compare(hashOfInput, hash));
        }

        public static bool Verify(byte[] input, string hash)
        {
            // Hash the input.
            string hashOfInput = Get(input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            return (0 == comparer.Compare(hashOfInput, hash));
        }

        public static bool Verify(System.IO.Stream input, string hash)
        {
            // Hash the input.
            string hashOfInput = Get(input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            return (0 == comparer.Compare(hashOfInput, hash));
        }
    }
}
