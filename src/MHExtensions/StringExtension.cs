using System;
using System.Text;

#if UNITY_5_3 || UNITY_5
	using UnityEngine;
#endif

namespace MHExtensions
{
    public static class StringExtension
    {
		/// <summary>
		/// Converts input string to base64 string
		/// </summary>
		/// <param name="str">String to convert</param>
		/// <returns>Base64 string</returns>
        public static string ToBase64(this string str)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(str);
            return System.Convert.ToBase64String(bytes);
        }
    }
}
