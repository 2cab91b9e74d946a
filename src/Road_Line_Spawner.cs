using UnityEngine;

public class Road_Line_Spawner : MonoBehaviour
{
    public GameObject line;
    public float delta;
    // Start is called before the first frame update

    void Start()
    {
        // Spawns one line immediately, then another every delta seconds.
        InvokeRepeating("Spawn", 0, delta);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Spawn()
    {
        Instantiate(line, this.transform.position, this.transform.rotation);
    }
}
