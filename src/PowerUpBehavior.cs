/*
 * Applies a buff when any collider enters this object's trigger, counts the pickup in GameData and
 * destroys itself.
 */
using UnityEngine;

public class PowerUpBehavior : MonoBehaviour
{
    [SerializeField]
    private int buffCode = 0;

    private GameCore gameCore;
    private GameData gameData;

    void Awake()
    {
        gameCore = FindObjectOfType<GameCore>();
        gameData = FindObjectOfType<GameData>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // buffCode 0, 1 and 2 select super bit, super spin and clones. Any other value grants
        // nothing but still counts as a pickup.
        switch (buffCode)
        {
            case 0:
                gameCore.SuperBitPowerUp();
                break;
            case 1:
                gameCore.SuperSpinPowerUp();
                break;
            case 2:
                gameCore.SuperClonesPowerUp();
                break;
        }

        gameData.PowerUpPicked++;

        Destroy(gameObject);
    }
}
