/*
 * Spawns a prefab at this object's position and rotation: object o each time when isSame is set,
 * otherwise a random entry of ob. With isSameTime set, InvokeRepeating calls Spawn every deltaTime
 * seconds, starting after the first deltaTime. Otherwise a coroutine waits a random delay and
 * calls Spawn, which starts the next wait, so the spawns form a chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject[] ob;
    public GameObject o;
    public float deltaTime;
    public bool isSame;
    public bool isSameTime;
    public float MaxValue;
    public float MinDelay, MaxDelay;
    // Start is called before the first frame update
    void Start()
    {
        if (isSameTime)
        {
            InvokeRepeating("Spawn",deltaTime,deltaTime);
        }
        else if (!isSameTime)
        {
            StartCoroutine(WaitAndSpawn());
        }
        
    }

    void FixedUpdate()
    {
        
    }

    IEnumerator WaitAndSpawn()
    {
  
        // The float overload of Random.Range can return any value from MinDelay to MaxDelay, both
        // ends included.
        yield return new WaitForSeconds(UnityEngine.Random.Range(MinDelay,MaxDelay));
        Spawn();
    }

    public void Spawn()
    {
        if (isSame)
        {
           
            Instantiate(o,this.transform.position,this.transform.rotation);
        }
        
        if (!isSame)
        {
            // Integer Random.Range excludes its max, so indices run from 0 to ob.Length - 1.
            Instantiate(ob[UnityEngine.Random.Range(0, ob.Length)], this.transform.position, this.transform.rotation);
            
        }
        // Without this restart the random-delay mode would spawn only once. Each call in this mode
        // starts its own wait, so an extra call from outside adds a second chain.
        if (!isSameTime)
        {
            StartCoroutine(WaitAndSpawn());
        }
 
    }
}
