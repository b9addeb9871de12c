/*
 * Reads and writes arrays through JsonUtility by boxing them in a Wrapper whose Items field holds
 * the array. ToJson emits that boxed form, which ArrayFromJson reads back, while WrapArrayFromJson
 * wraps a bare array first.
 */
using System;
using UnityEngine;

public static class JsonHelper
{
    //-----------------------------------------------------
    public static T[] ArrayFromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    // Wraps a bare JSON array so JsonUtility can read it
    public static string Wrap(string json)
    {
        // For example, [1,2] becomes {"Items":[1,2]}, and the key must match the Items field name.
        return "{\"Items\":" + json + "}";
    }

    public static T[] WrapArrayFromJson<T>(string json)
    {
        return ArrayFromJson<T>(Wrap(json));
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
