/*
 * Builds random strings of the given length from ASCII letters and digits, drawing every character
 * from one shared Random.
 */
using System;
using System.Text;

namespace CompactLogManager
{
	public static class RandomStringGenerator
	{
		private const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		private static readonly Random _random = new Random();

		/// <summary>
		/// Letters and digits, usable in a file name.
		/// </summary>
		public static string Generate(int length)
		{
			StringBuilder sb = new StringBuilder(length);
			// Random is not thread-safe, so concurrent callers take turns on the one shared
			// instance.
			lock (_random)
			{
				for (int i = 0; i < length; i++)
				{
					sb.Append(_chars[_random.Next(_chars.Length)]);
				}
			}
			return sb.ToString();
		}
	}
}
