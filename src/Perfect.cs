/*
 * Drives visual stages from GameData.Perfect each time UpdatePerfect is called, by spawning
 * particles, toggling four groups of objects and swapping the material on perfectParts. The levels
 * build on each other: at 5, groups two to four are visible, and group one is hidden from level 3
 * up. perfectStage keeps the level from the previous call, and StopPerfectHit uses it to decide
 * whether to spawn the not-perfect particle.
 */
using UnityEngine;

public class Perfect : MonoBehaviour
{
    [SerializeField] MeshRenderer[] perfectParts;

    [SerializeField] GameObject[] stage1;
    [SerializeField] GameObject[] stage2;
    [SerializeField] GameObject[] stage3;
    [SerializeField] GameObject[] stage4;

    [SerializeField] Material normal;
    [SerializeField] Material perfect;

    [SerializeField] GameObject perfectParticle;
    [SerializeField] GameObject notPerfectParticle;

    GameData gameData;

    /// <summary>
    /// Holds the level from the previous call; it is only updated after the switch, so
    /// StopPerfectHit still sees the old value.
    /// </summary>
    [SerializeField] private int perfectStage=1;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    void Start()
    {
        DeactivatePerfect();
    }

    public void UpdatePerfect()
    {
        // Example: a change from 4 to 1 hides all groups, restores the normal material and spawns
        // the not-perfect particle, because perfectStage is still 4. Values outside 1 to 5 only
        // spawn the perfect particle and leave the groups as they were.
        switch (gameData.Perfect)
        {
            case 1:
                DeactivatePerfect();
	              StopPerfectHit();
                break;
            case 2:
                PerfectHit();
                ActivateStageOne();
                break;
            case 3:
                PerfectHit();
                DeactivateStageOne();
                ActivateStageTwo();
                break;
            case 4:
                PerfectHit();
                DeactivateStageOne();
                ActivateStageTwo();
                ActivateStageThree();
                break;
            case 5:
                PerfectHit();
                DeactivateStageOne();
                ActivateStageTwo();
                ActivateStageThree();
                ActivateStageFour();
                break;
            default:
                PerfectHit();
                break;
        }

        perfectStage = gameData.Perfect;
    }

    void ActivateStageOne()
    {
        foreach (var p in stage1)
        {
            p.SetActive(true);
        }

    }

    void DeactivateStageOne()
    {
        foreach (var p in stage1)
        {
            p.SetActive(false);
        }
    }

    void ActivateStageTwo()
    {
        // The perfect material comes on with group two, and only DeactivatePerfect switches back
        // to normal.
        SetPerfectTexture(perfect);

        foreach (var p in stage2)
        {
            p.SetActive(true);
        }
    }

    void PerfectHit()
    {
        // The particle is parented to this object, so it follows it.
        Instantiate(perfectParticle, transform.position, Quaternion.identity, transform);
    }

    public void StopPerfectHit()
    {
        // Runs only if the previous level was above 1, so going from 1 to 1 spawns nothing.
        if (perfectStage > 1)
        {
            Instantiate(notPerfectParticle, transform.position, Quaternion.identity, transform);
        }
    }

    void ActivateStageThree()
    {
        foreach (var p in stage3)
        {
            p.SetActive(true);
        }
    }

    void ActivateStageFour()
    {
        foreach (var p in stage4)
        {
            p.SetActive(true);
        }
    }

    void SetPerfectTexture(Material mat)
    {
        foreach (var p in perfectParts)
        {
            p.material = mat;
        }
    }

    public void DeactivatePerfect()
    {
        SetPerfectTexture(normal);
        foreach (var p in stage1)
        {
            p.SetActive(false);
        }
        foreach (var p in stage2)
        {
            p.SetActive(false);
        }
        foreach (var p in stage3)
        {
            p.SetActive(false);
        }
        foreach (var p in stage4)
        {
            p.SetActive(false);
        }
    }
}
