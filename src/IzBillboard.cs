/*
 * Component that turns an effect to face the camera Effect gives it (the scene's main camera),
 * after everything else has moved in the frame.
 */
using UnityEngine;

public class IzBillboard : MonoBehaviour
{
    public Camera mainCamera;

    private void LateUpdate()
    {
        if (mainCamera != null)
        {
            transform.rotation = mainCamera.transform.rotation;
        }
    }
}
