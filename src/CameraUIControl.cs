/*
 * Locks the camera to a 2:3 aspect and turns global fog off only while this camera renders.
 */
using UnityEngine;

public class CameraUIControl : MonoBehaviour {
    
    
    // Use this for initialization
    void Awake()
    {
        GetComponent<Camera>().aspect = 2.0f / 3.0f;
    }

    void OnPreRender()
    {
        RenderSettings.fog = false;
    }

    void OnPostRender()
    {
        RenderSettings.fog = true;
    }
}
