/*
 * Extension helpers that join the letters of stack cells into a string, insert or replace a
 * dictionary entry, cut text to a length, and shuffle a list in place using cryptographic random
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class GenericTools
{
    public static string CharListToString(this IList<StackCell> cells)
    {
        string returnString = "";
        foreach (var cell in cells)
        {
            returnString += cell.letter;
        }
        return returnString;

    }


    public static void AddOrUpdate<T1, T2>(this Dictionary<T1, T2> dictionary, T1 key, T2 value)
    {
        if (!dictionary.ContainsKey(key))
            dictionary.Add(key, value);
        else
            dictionary[key] = value;
    }

    /// <summary>
    /// Cuts the text to at most maxLength characters; shorter text is returned as it is.
    /// </summary>
    public static string Truncate(this string value, int maxLength)
    {
        return value.Length <= maxLength ? value : value.Substring(0, maxLength);
    }

    public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;

            System.Security.Cryptography.RNGCryptoServiceProvider provider = new System.Security.Cryptography.RNGCryptoServiceProvider();


            // Each pass swaps an element from a random index below n into the last unshuffled
            // slot, then shrinks n by one.
            while (n > 1)
            {
                byte[] box = new byte[1];
                do provider.GetBytes(box);
                while (!(box[0] < n * (Byte.MaxValue / n)));
                int k = (box[0] % n);
                n--;
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            provider.Dispose();
        }



}
