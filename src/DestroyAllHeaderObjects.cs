using System.Collections.Generic;
using UnityEngine;

public class DestroyAllHeaderObjects : MonoBehaviour
{
    [SerializeField] private List<GameObject> headerObjects;

    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject g in headerObjects)
        {
            Destroy(g);
        }

        // Removes itself after the listed objects, so the cleanup runs once.
        Destroy(gameObject);
    }
}
