using UnityEngine;

/// <summary>
/// Its Unity callbacks are empty, so it adds no behaviour.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
