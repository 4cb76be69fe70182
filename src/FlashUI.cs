/*
 * Activates the serialized flash object whenever Flash is called.
 */
using UnityEngine;

public class FlashUI : MonoBehaviour
{
    [SerializeField] private GameObject flash;


    public void Flash()
    {
        flash.SetActive(true);
    }
}
