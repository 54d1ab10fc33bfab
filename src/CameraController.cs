using UnityEngine;

public class CameraController : MonoBehaviour
{
    Transform body;
    Vector3 offset;

    /// <summary>
    /// Keeps the camera's offset to the thrown body, which LateUpdate then holds.
    /// </summary>
    public void GetBody(Transform _body)
    {
        body = _body;
        offset = transform.position - body.position;
    }

    void LateUpdate()
    {
        if (body != null)
            transform.position = body.position + offset;
    }
}
