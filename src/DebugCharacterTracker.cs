/*
 * While tracking is on, moves a UI marker each frame to where GameData's Boy appears on screen.
 * The boy's world position goes through the main camera to viewport coordinates. Those are scaled
 * to the canvas rect's size and shifted by its pivot.
 */
using UnityEngine;

public class DebugCharacterTracker : MonoBehaviour
{
    [SerializeField] private RectTransform _rectTransform;
    [SerializeField] private GameObject trackPoint;
    private RectTransform trackPointRectTransform; 

    private Camera _camera;

    private bool tracking;

    private GameData gameData;
    
    private void Awake()
    {
        _camera = Camera.main;
        gameData = FindObjectOfType<GameData>();

        trackPoint.SetActive(false);
        trackPointRectTransform = trackPoint.GetComponent<RectTransform>();
    }

    private void Update()
    {
        // Also skips frames where no Boy is set.
        if (!tracking || gameData.Boy == null) return;
        trackPointRectTransform.localPosition = WorldToCanvasPosition(gameData.Boy.transform.position);
    }

    public void DEBUG_StartTracking()
    {
        tracking = true;
        trackPoint.SetActive(true);
    }

    public void DEBUG_StopTracking()
    {
        tracking = false;
        trackPoint.SetActive(false);
    }
    
    /// <summary>
    /// With a 1080×1920 rect and pivot (0.5, 0.5), viewport (0.5, 0.5) becomes (540, 960) minus
    /// (540, 960), which is (0, 0), the centre; viewport depth is dropped by the Vector2
    /// conversion.
    /// </summary>
    private Vector3 WorldToCanvasPosition(Vector3 worldPosition)
    {
        var viewportPoint = _camera.WorldToViewportPoint(worldPosition);
        Vector2 canvasPosition = viewportPoint;
        canvasPosition.x *= _rectTransform.sizeDelta.x;
        canvasPosition.y *= _rectTransform.sizeDelta.y;
        canvasPosition.x -= _rectTransform.sizeDelta.x * _rectTransform.pivot.x;
        canvasPosition.y -= _rectTransform.sizeDelta.y * _rectTransform.pivot.y;

        return canvasPosition;
    }
}
