using UnityEngine;

/// <summary>
/// Spins its object every frame at speed degrees per second: about local z, or about local y when
/// gift is set.
/// </summary>
public class Rotator : MonoBehaviour
{
    public float speed;
    public bool gift;

    void Start()
    {

    }

    void Update()
    {
        if(!gift)
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed));
        else
            transform.Rotate(new Vector3(0, Time.deltaTime * speed, 0));
    }
}
