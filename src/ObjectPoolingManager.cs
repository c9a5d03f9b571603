using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level-scene singleton holding the heroes and particles, inactive until spawned.
/// </summary>
public class ObjectPoolingManager : MonoBehaviour
{
    public static ObjectPoolingManager Instance = null;

    [Header("Heroes, indexed by HeroType")]
    public List<GameObject> ListOfHero;

    [Header("Particles, indexed by ParticleType")]
    public List<GameObject> ListOfParticle;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public GameObject Spawn_A_Specific_HeroPrefab(HeroType heroType, Vector3 position)
    {
        return Spawn(ListOfHero[(int)heroType], position);
    }

    public GameObject Spawn_A_Specific_ParticlePrefab(ParticleType particleType, Vector3 position)
    {
        return Spawn(ListOfParticle[(int)particleType], position);
    }

    private GameObject Spawn(GameObject go, Vector3 position)
    {
        // Deactivated first, so a pooled object still in use starts over and gets OnEnable again.
        go.SetActive(false);
        go.transform.position = position;
        go.SetActive(true);
        return go;
    }
}
