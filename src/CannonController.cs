using UnityEngine;

public class CannonController : MonoBehaviour
{
    public PlayerController player;
    // One ragdoll body per character, in the menu's order.
    public GameObject[] bodies;
    public Transform muzzle;
    public float power;

    /// <summary>
    /// Fires the chosen character's body from the muzzle. f is the force bar's fill, from 0 to 1.
    /// </summary>
    public void OnShoot(float f)
    {
        GameObject body = Instantiate(bodies[PlayerPrefs.GetInt("Char")], muzzle.position, muzzle.rotation);
        Rigidbody rigid = body.GetComponent<Rigidbody>();
        rigid.AddForce(muzzle.forward * power * f, ForceMode.Impulse);
        player.GetBody(rigid, body);
        player.shot = true;
    }
}
