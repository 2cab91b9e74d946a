using UnityEngine;

public class MoveBuildings : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        transform.Translate(Vector3.right * Time.deltaTime * speed);
        // Runs every step, but the first call already removes the object after 3 seconds.
        Destroy(this.gameObject, 3);
    }
}
