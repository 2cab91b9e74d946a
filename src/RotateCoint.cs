using UnityEngine;

public class RotateCoint : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Spins about local forward at speed degrees per second, whatever the step rate.
        transform.Rotate(Vector3.forward * Time.deltaTime * speed);
    }
}
