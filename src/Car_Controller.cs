/*
 * Drives the player car toward a target that it always faces, and moves the target sideways within
 * a z range while the left or right flag is set. GoLeft and GoRight set those flags; LoadCar calls
 * them every physics step. Trigger hits with coins raise a static counter and the on-screen count.
 * Hits with cubes cost a life, and losing the last life ends the run: the record and coins are
 * saved to PlayerPrefs, a result panel is shown, the car is hidden, and an ad is offered every
 * fourth ended run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

class Car_Controller : MonoBehaviour
{
    /// <summary>
    /// Static, so the count of ended runs survives scene reloads for as long as the process runs.
    /// </summary>
    static int ADScounter=0;
    public GameObject target;
    Vector3 moveToTarget;
    public float speed;
    public float targetSpeed;
    public bool isRight;
    public bool isLeft;
    public int Life;
    public GameObject panel;
    public GameObject RecordPanel;
    public GameObject coin;
    public GameObject b1, b2;
    bool NewRecord = false;
    public Text count;
    public static int counter;
    // Start is called before the first frame update
    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }

    void FixedUpdate()
    {
        this.transform.LookAt(target.transform);
        // For car 2 a fixed rotation replaces the LookAt result every step.
        if (PlayerPrefs.GetInt("NowCar") == 2)
        {
            this.transform.rotation = Quaternion.Euler(-90, 90, 0);
        }
        // x always heads toward 20, while y and z follow the target, so the car closes in on the
        // target's lane.
        moveToTarget = new Vector3(20, target.transform.position.y, target.transform.position.z);
        this.transform.position=Vector3.MoveTowards(this.transform.position, moveToTarget, Time.deltaTime*speed);

        if (isLeft)
        {
            // The bound is checked on world z, but Translate moves the target in its own local
            // space by default.
            if (target.transform.position.z > -4.14)
            {
                target.transform.Translate(Vector3.left * targetSpeed * Time.deltaTime);
            }
        }

        if (isRight)
        {
            if (target.transform.position.z < 4.26)
            {
                target.transform.Translate(Vector3.right * targetSpeed * Time.deltaTime);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("CointObj"))
        {
            // count.text must hold a plain integer, or int.Parse throws.
            count.text = (int.Parse(count.text) + 1).ToString();
            counter += 1;
            Destroy(other.gameObject);
        }

        // Only cube colliders that are themselves triggers cost a life.
        if (other.isTrigger && other.name.Contains("Cube"))
        {
            // Life is decremented before the test: with Life 3 the result is 2, so the cube is
            // removed; with Life 1 the result is 0 and the run ends.
            if ((Life -= 1) > 0)
            {
                Destroy(other.gameObject);
            }
            else
            {
                if (PlayerPrefs.GetInt("Record") < counter)
                {
                    PlayerPrefs.SetInt("Record", counter);
                    NewRecord = true;
                }
                PlayerPrefs.SetInt("MyCoins", PlayerPrefs.GetInt("MyCoins") + counter);
                // counter is static, so it must be reset here or the next run would start with
                // this run's coins.
                counter = 0;
                if (NewRecord)
                {
                    RecordPanel.SetActive(true);
                    NewRecord = false;
                }
                else
                {
                    panel.SetActive(true);
                }
                b1.SetActive(false);
                b2.SetActive(false);
                this.gameObject.SetActive(false);
                ADScounter += 1;
                // Runs 1 to 3 show nothing. On run 4 an ad is shown if one is ready and the count
                // resets; if none is ready the count keeps rising, and every later ended run tries
                // again.
                if (Advertisement.IsReady() && ADScounter >= 4)
                {
                    ADScounter = 0;
                    Advertisement.Show();
                }
            }
        }
    }

    public void GoLeft(bool isPressed)
    {
        if (isPressed == true)
        {
            this.isLeft = true;
        }

        if (isPressed == false)
        {
            this.isLeft = false;
        }
    }

    public void GoRight(bool isPressed)
    {
        if (isPressed == true)
        {
            this.isRight = true;
        }

        if (isPressed == false)
        {
            this.isRight = false;
        }
    }


    public void QuitGame()
    {
        Application.LoadLevel("StartScene");
    }
    

}
