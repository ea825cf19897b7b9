/*
 * Holds one camera's data for a shake effect, with a position property that writes through the
 * scene camera when the two match.
 */
using UnityEngine;

public class CameraShakeItem
{
    public Camera camera;
    public Vector3 camSrcPos;
    public Transform tranCam;

    public Vector3 localPosition
    {
        get
        {
            return tranCam.localPosition;
        }
        // Reads always come from the transform, but writes go through SceneCamera when this is its
        // camera.
        set
        {
            if (SceneCamera.singleton != null && SceneCamera.singleton.camera == camera)
            {
                SceneCamera.singleton.localPosition = value;
                return;
            }

            tranCam.localPosition = value;
        }
    }

    public bool isMainCam;
    public bool hasParent;
}
