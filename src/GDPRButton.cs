/*
 * Each time this object is enabled, it asks CyveBex whether GDPR applies and hides the object when
 * the answer is no.
 */
using UnityEngine;
using UnityEngine.UI;
public class GDPRButton : MonoBehaviour {


    void OnEnable()
    {
        CyveBex.RequestGdprApplicability(delegate (bool isApplicable)
        {
            if (!isApplicable)
            {
                gameObject.SetActive(false);
            }
        });
    }
}
