/*
 * Turns the ShadowCaster2D on only while this object's Renderer is visible to some camera, checked
 * every frame, so off-screen objects stop casting 2D shadows.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class ToggleShadowCaster : MonoBehaviour {

    ShadowCaster2D shadowCaster;
    Renderer renderer;

    bool visible = false;
    // Use this for initialization
    void Start () {
        // Both components must sit on the same GameObject as this script.
        renderer = GetComponent<Renderer>();
        shadowCaster = GetComponent<ShadowCaster2D>();
    }
	
	// Update is called once per frame
	void Update () {
		if(renderer.isVisible)
        {
            shadowCaster.enabled = true;
        }
        else
        {
            shadowCaster.enabled = false;
        }
	}
}
