using UnityEngine;

public class CoinCounter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only an object named exactly "Car3" removes this one. Other cars pass through it.
        if (other.name=="Car3")
        {
            Destroy(this.gameObject);
        }
    }
}
