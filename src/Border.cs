/*
 * Side wall that blocks the player's movement toward it while the player or a "Bit" is touching
 * it, and destroys balls that hit it.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    [SerializeField]
    private bool isItRightBorder;
    private Collider _collider;
    private GameData gameData;
    private GameCore gameCore;
    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _collider = GetComponent<Collider>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        var tag = collision.gameObject.tag;

        if (tag == "Boy" || tag == "Bit")
        {
            // The flag for this wall's side is cleared here and set back on exit.
            if (isItRightBorder)
                gameData.Boy.CanMoveRight = false;
            else
                gameData.Boy.CanMoveLeft = false;
        }
        else if (tag == "Ball")
        {
            // Destroyed directly rather than through BallSpawner.RemoveBall, so the spawner's list
            // keeps a destroyed entry that its removal loops skip.
            Destroy(collision.gameObject);
        }

    }
    private void OnCollisionExit(Collision collision)
    {
        var tag = collision.gameObject.tag;

        if (tag == "Boy" || tag == "Bit")
        {
            if (isItRightBorder)
                gameData.Boy.CanMoveRight = true;
            else
                gameData.Boy.CanMoveLeft = true;
        }
    }


}
