/*
 * Copies the main camera's aspect ratio onto the water camera every frame.
 */
using UnityEngine;

public class WaterFix : MonoBehaviour
{
    public Camera MainCam;
    public Camera WaterCam;
    // Update is called once per frame
    void Update()
    {
        WaterCam.aspect = MainCam.aspect;
    }
}
