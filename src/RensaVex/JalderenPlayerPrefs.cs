/*
 * Stores int, float and string values in Unity PlayerPrefs together with a check string, and reads
 * a value back only while that check still matches. Each setter writes the value under key and
 * writes the result of MD5.Md5Sum, over a text built from the value, under hashKey + key. Each
 * getter rebuilds the same text from the stored value and returns defaultValue when the two
 * strings differ, which includes the case where no check string was ever written.
 */
using UnityEngine;

namespace RensaVex
{
    public class JalderenPlayerPrefs
    {
        /// <summary>
        /// Hash key.
        /// </summary>
        private static string hashKey = "atbl_";

        /// <summary>
        /// Gets the int.
        /// </summary>
        /// <returns>The int.</returns>
        /// <param name="key">Key.</param>
        public static int GetInt(string key, int defaultValue)
        {
            int value;

            // If key is absent, PlayerPrefs hands back defaultValue, which then fails the
            // comparison below and is returned anyway.
            value = PlayerPrefs.GetInt(key, defaultValue);

            string savedHash = PlayerPrefs.GetString(hashKey + key, string.Empty);
            // This text must stay identical to the one built in SetInt, or every stored int reads
            // back as defaultValue.
            string toHash = "<SALT_1>" + value + "<SALT_2>" + hashKey + string.Empty + value + "<SALT_3>" + value + "<SALT_4>";
            string hash = MD5.Md5Sum(toHash);

            if (savedHash.Equals(hash))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Sets the int.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            string toHash = "<SALT_1>" + value + "<SALT_2>" + hashKey + string.Empty + value + "<SALT_3>" + value + "<SALT_4>";
            string hash = MD5.Md5Sum(toHash);
            // The check is computed from the value just stored, so an immediate GetInt with the
            // same key returns that value.
            PlayerPrefs.SetString(hashKey + key, hash);
        }

        /// <summary>
        /// Gets the float.
        /// </summary>
        /// <returns>The float.</returns>
        /// <param name="key">Key.</param>
        public static float GetFloat(string key, float defaultValue)
        {
            float value;

            value = PlayerPrefs.GetFloat(key, defaultValue);

            string savedHash = PlayerPrefs.GetString(hashKey + key, string.Empty);
            // The float becomes text by concatenation here and in SetFloat, so the check matches
            // only when the stored float formats to the same text it had when written.
            string toHash = "<SALT_1>" + value + "<SALT_2>" + hashKey + string.Empty + value + "<SALT_3>" + value + "<SALT_4>";
            string hash = MD5.Md5Sum(toHash);

            if (savedHash.Equals(hash))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Sets the float.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            string toHash = "<SALT_1>" + value + "<SALT_2>" + hashKey + string.Empty + value + "<SALT_3>" + value + "<SALT_4>";
            string hash = MD5.Md5Sum(toHash);
            PlayerPrefs.SetString(hashKey + key, hash);
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="key">Key.</param>
        public static string GetString(string key, string defaultValue)
        {
            string value;

            value = PlayerPrefs.GetString(key, defaultValue);

            string savedHash = PlayerPrefs.GetString(hashKey + key, string.Empty);
            // For strings the stored text itself is repeated in the hashed text; a missing key
            // gives defaultValue and then fails the check.
            string toHash = "<SALT_1>" + value + "<SALT_2>" + hashKey + string.Empty + value + "<SALT_3>" + value + "<SALT_4>";
            string hash = MD5.Md5Sum(toHash);

            if (savedHash.Equals(hash))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Sets the string.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            string toHash = "<SALT_1>" + value + "<SALT_2>" + hashKey + string.Empty + value + "<SALT_3>" + value + "<SALT_4>";
            string hash = MD5.Md5Sum(toHash);
            PlayerPrefs.SetString(hashKey + key, hash);
        }

    }
}
