/*
 * Spawns one randomly chosen particle prefab at this object's position, with no rotation, for each
 * kind of projectile event. Terrain hits, entity hits, decay and bounce each draw from their own
 * array.
 */
using UnityEngine;


public class ProjectileCollisionEffects : MonoBehaviour
{
    public GameObject[] TerrainHitParticles;
    public GameObject[] EntityHitParticles;
    public GameObject[] ProjectileDecayParticles;
    public GameObject[] ProjectileBounceParticles;

    /// <summary>
    /// Sentinel index returned for a null or empty array, which turns the spawn into a no-op
    /// instead of an index error.
    /// </summary>
    private int NULL_ARRAY = -1;

    public void TerrainHitParticle()
    {
        SpawnProjectileParticle(TerrainHitParticles);
    }

    public void EntityHitParticle()
    {
        SpawnProjectileParticle(EntityHitParticles);
    }

    public void ProjectileDecayParticle()
    {
        SpawnProjectileParticle(ProjectileDecayParticles);
    }

    public void ProjectileBounceParticle()
    {
        SpawnProjectileParticle(ProjectileBounceParticles);
    }

    private void SpawnProjectileParticle(GameObject[] projectileArray)
    {
        int arrayRandIndex = GetRandomIndex(projectileArray);

        if(arrayRandIndex != NULL_ARRAY)
        {
            Instantiate(projectileArray[arrayRandIndex], transform.position, Quaternion.identity);
        }
    }

    private int GetRandomIndex(GameObject[] particleArray)
    {
        if(particleArray != null && particleArray.Length > 0)
        {
            // Integer Random.Range excludes the upper bound, so a three-element array yields 0, 1
            // or 2.
            return Random.Range(0, particleArray.Length);
        }

        return NULL_ARRAY;
    }
}
