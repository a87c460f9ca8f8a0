/*
 * Holds one value of any type T in Storage's public data field.
 */
using UnityEngine;

namespace ValtaNo
{
    public static class SerializableDictionary
    {
        public class Storage<T>
        {
            public T data;
        }
    }
}
