/*
 * Exposes a serialized name string through the read-only Name property.
 */
using UnityEngine;

public class CharacterName : MonoBehaviour
{

    [SerializeField] private string name;

    public string Name => name;


}
