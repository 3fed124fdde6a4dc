/*
 * Stores typed values under string keys through EncryptedPlayerPrefs, always as strings. Save and
 * Load branch on T: int, float, string and bool use their ToString and Parse forms; int[],
 * string[] and bool[] are joined with a separator; any other type is BinaryFormatter-serialized
 * and Base64-encoded. The stored text carries no type, so Load must use the same T that Save used,
 * and a missing key loads as default(T).
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class Prefs {
    /// <summary>
    /// On load this is passed to Regex.Split as a pattern; it has no regex metacharacters, so it
    /// matches literally.
    /// </summary>
    const string split = "#spl#";
    /// <summary>
    /// 저장.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="instance">Instance.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static void Save<T>(string name, T instance) 
    {
        if(typeof(T).Equals(typeof(int))) 
        {
            string _temp = instance.ToString();
            EncryptedPlayerPrefs.SetString(name, _temp);
        }
        else if (typeof(T).Equals(typeof(int[]))) 
        {
            object obj = instance;
            int[] _temp = (int[])obj;
            StringBuilder builder = new StringBuilder ();
            // The separator goes only between elements. For example, {1, 2, 3} is stored as
            // "1#spl#2#spl#3", and an empty array is stored as an empty string.
            for (int i = 0; i < _temp.Length; i++) {
                if (i > 0) 
                {
                    builder.Append (split);
                }
                builder.Append (_temp [i].ToString ());
            }
            EncryptedPlayerPrefs.SetString(name, builder.ToString ());
        }	
        else if (typeof(T).Equals(typeof(float))) 
        {
            // The stored text is whatever float.ToString yields, and Load reads it back with
            // float.Parse.
            float _temp = float.Parse (instance.ToString ());
            EncryptedPlayerPrefs.SetString(name, _temp.ToString());
        }
        else if (typeof(T).Equals(typeof(string))) 
        {
            string _temp = instance.ToString ();
            EncryptedPlayerPrefs.SetString(name, _temp);
        }
        else if (typeof(T).Equals(typeof(string[]))) 
        {
            object obj = instance;
            string[] _temp = (string[])obj;
            StringBuilder builder = new StringBuilder ();
            for (int i = 0; i < _temp.Length; i++) {
                if (i > 0) {
                    builder.Append(split);
                }
                // Elements are stored verbatim, so no element may contain the separator if Load is
                // to return the same array.
                builder.Append(_temp[i]);
            }
            EncryptedPlayerPrefs.SetString(name, builder.ToString ());
        }
        else if (typeof(T).Equals(typeof(bool))) 
        {
            string _temp = instance.ToString();
            EncryptedPlayerPrefs.SetString(name, _temp);
        }
        else if (typeof(T).Equals(typeof(bool[]))) 
        {
            object obj = instance;
            bool[] _temp = (bool[])obj;
            StringBuilder builder = new StringBuilder ();
            for (int i = 0; i < _temp.Length; i++) {
                if (i > 0) {
                    builder.Append(split);
                }
                // Appending a bool writes "True" or "False", which bool.Parse accepts.
                builder.Append(_temp[i]);
            }
            EncryptedPlayerPrefs.SetString(name, builder.ToString ());
        }
        else
        {
            // T must be serializable or Serialize throws; the bytes are Base64-encoded so they fit
            // in a string preference.
            using (MemoryStream memoryStream = new MemoryStream ()) {
                BinaryFormatter binaryFormatter = new BinaryFormatter ();
                binaryFormatter.Serialize (memoryStream, instance);
                EncryptedPlayerPrefs.SetString(name, Convert.ToBase64String (memoryStream.ToArray ()));
            }
        }
    }
    /// <summary>
    /// 불러오기.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T Load<T>(string name) 
    {
        // A missing key gives 0 or false for value types and null for strings, arrays and other
        // reference types.
        if (!EncryptedPlayerPrefs.HasKey(name)) {
            return default(T);
        }
        if(typeof(T).Equals(typeof(int))) 
        {
            string _temp = EncryptedPlayerPrefs.GetString(name);
            // Parse throws when the text is not an integer, for instance when the key was saved
            // with a different T.
            return (T)(object)int.Parse(_temp);
        }
        else if (typeof(T).Equals(typeof(int[]))) 
        {
            string _temp = EncryptedPlayerPrefs.GetString(name);
            var loadValue = System.Text.RegularExpressions.Regex.Split(_temp, split);
            // An empty array is saved as an empty string, which splits into one empty entry.
            if (_temp.Length == 0) loadValue = new string[0];

            int[] _int = new int[loadValue.Length];
            for (int i=0; i<loadValue.Length; i++) 
            {
                _int[i] = int.Parse(loadValue[i]);
            }
            return (T)(object)_int;
        }
        else if (typeof(T).Equals(typeof(float))) 
        {
            string _temp = EncryptedPlayerPrefs.GetString(name);
            return (T)(object)float.Parse(_temp);
        }
        else if (typeof(T).Equals(typeof(string))) 
        {
            object obj = EncryptedPlayerPrefs.GetString(name);
            return (T)obj;
        }
        else if (typeof(T).Equals(typeof(string[]))) 
        {
            string _temp = EncryptedPlayerPrefs.GetString(name);
            // No empty-string check is made here, so an empty stored value loads as a one-element
            // array holding "".
            var loadValue = System.Text.RegularExpressions.Regex.Split(_temp, split);
            return (T)(object)loadValue;
        }
        else if (typeof(T).Equals(typeof(bool))) 
        {
            string _temp = EncryptedPlayerPrefs.GetString(name);
            return (T)(object)bool.Parse(_temp);
        }
        else if (typeof(T).Equals(typeof(bool[]))) 
        {
            string _temp = EncryptedPlayerPrefs.GetString(name);
            var loadValue = System.Text.RegularExpressions.Regex.Split(_temp, split);
            if (_temp.Length == 0) loadValue = new string[0];
            bool[] _bool = new bool[loadValue.Length];
            for (int i=0; i<loadValue.Length; i++) 
            {
                _bool[i] = bool.Parse(loadValue[i]);
            }
            return (T)(object)_bool;
        }
        else
        {
            // Reverses the fallback Save branch: Base64 decode, then deserialize; the cast throws
            // if the stored object is not a T.
            byte[] byteData = Convert.FromBase64String(EncryptedPlayerPrefs.GetString(name));
            using (MemoryStream memoryStream = new MemoryStream (byteData)) {
                BinaryFormatter binaryFormatter = new BinaryFormatter ();
                object o = binaryFormatter.Deserialize (memoryStream);
                return (T)o;
            }
        }
    }
    /// <summary>
    /// Pass-throughs to EncryptedPlayerPrefs, so these keys are the same ones that Save and Load
    /// use.
    /// </summary>
    public static void DeleteKey(string _key)
	{
		EncryptedPlayerPrefs.DeleteKey(_key);
	}
	public static bool HasKey(string _key)
	{
		return EncryptedPlayerPrefs.HasKey(_key);
	}
}
