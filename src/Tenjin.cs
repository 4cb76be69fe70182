/*
 * Caches one tracker component per key, so repeated lookups return the same object. On a miss it
 * creates a hidden GameObject that persists across scene loads, adds the Android tracker to it,
 * and initializes it with the key alone or with the key and secret.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
    public delegate void DeferredDeeplinkDelegate(Dictionary<String, String> deferredLinkData);

    /*
     * Call getInstance to get a singleton instance of the Tenjin object.
     */
    private static Dictionary<String, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();
    public static BaseTenjin getInstance(String apiKey)
    {
        if (!_instances.ContainsKey(apiKey))
        {
            _instances.Add(apiKey, createTenjin(apiKey, null));
        }
        return _instances[apiKey];
    }

    public static BaseTenjin getInstance(String apiKey, String sharedSecret)
    {
        // The key and secret are joined with a dot, so "k" with "s" is cached under "k.s",
        // separate from the entry that getInstance(apiKey) keeps under "k".
        String key = apiKey + "." + sharedSecret;
        if (!_instances.ContainsKey(key))
        {
            _instances.Add(key, createTenjin(apiKey, sharedSecret));
        }
        return _instances[key];
    }

    static BaseTenjin createTenjin(String apiKey, String sharedSecret) {
        GameObject go = new GameObject("Tenjin");
        go.hideFlags = HideFlags.HideAndDontSave;
        GameObject.DontDestroyOnLoad(go);
        BaseTenjin instance;

        instance = go.AddComponent<AndroidTenjin>();

        if(sharedSecret != null) {
            instance.Init(apiKey, sharedSecret);
        } else {
            instance.Init(apiKey);
        }
        return instance;
    }
}
