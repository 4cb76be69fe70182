/*
 * Stand-in for the Tenjin SDK's components (BaseTenjin, AndroidTenjin): instead of reporting installs
 * to Tenjin, Init keeps the API key (and shared secret) on the component and writes the call as one
 * "[Tenjin] ..." line through Debug.Log.
 */
using UnityEngine;
using PluginStandIns;

public abstract class BaseTenjin : MonoBehaviour
{
    public string ApiKey { get; protected set; }
    public string SharedSecret { get; protected set; }

    public abstract void Init(string apiKey);

    public abstract void Init(string apiKey, string sharedSecret);
}

public class AndroidTenjin : BaseTenjin
{
    public override void Init(string apiKey)
    {
        ApiKey = apiKey;
        Debug.Log("[Tenjin] Init apiKey " + LogFormat.Value(apiKey));
    }

    public override void Init(string apiKey, string sharedSecret)
    {
        ApiKey = apiKey;
        SharedSecret = sharedSecret;
        Debug.Log(string.Format("[Tenjin] Init apiKey {0} sharedSecret {1}", LogFormat.Value(apiKey), LogFormat.Value(sharedSecret)));
    }
}
