/*
 * While tracking is on, moves a marker to the pointer, but only while the left mouse button or the
 * touch is held. DEBUG_TrackFinger converts the screen position to a world point planeDistance
 * units in front of the main camera and puts the marker's world position there.
 */
using UnityEngine;

public class DebugFingerTracker : MonoBehaviour
{
    [SerializeField] private GameObject fingerTrackPoint;
    private RectTransform fingerRectTransform;

    private bool tracking;

    private bool pressed;
    
    [SerializeField] private float planeDistance = 3f;
    

    private void Awake()
    {
        fingerRectTransform = fingerTrackPoint.GetComponent<RectTransform>();
        fingerTrackPoint.SetActive(false);
    }
    

    public void DEBUG_TrackFinger()
    {
        var mousePos = Input.mousePosition;
        // The z value sets the depth in front of the camera at which the screen point is placed;
        // with a perspective camera and z = 0, the result would be the camera's position.
        mousePos.z = planeDistance;
        
        fingerRectTransform.position = Camera.main.ScreenToWorldPoint(mousePos);
    }

    private void Update()
    {
        if (!tracking) return;
        
        // The press is checked before moving and the release after, so the marker also moves on
        // both the press frame and the release frame.
        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
        }
        
        if (pressed)
        {
            DEBUG_TrackFinger();
        }

        if (Input.GetMouseButtonUp(0))
        {
            pressed = false;
        }
    }
    
    public void DEBUG_StartFingerTracking()
    {
        tracking = true;
        fingerTrackPoint.SetActive(true);
    }
    public void DEBUG_StopFingerTracking()
    {
        tracking = false;
        fingerTrackPoint.SetActive(false);
    }
}
