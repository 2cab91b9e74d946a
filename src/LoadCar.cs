/*
 * Keeps only the car chosen in PlayerPrefs NowCar, destroying every other entry of Cars, and
 * forwards button input to that car's Car_Controller. GoLeftCar and GoRightCar store press states
 * in which the last pressed direction wins. FixedUpdate pushes both flags to the car on every
 * physics step.
 */
using UnityEngine;

public class LoadCar : MonoBehaviour
{

    public GameObject[] Cars;
    public GameObject Target;
    private bool GoLeft, GoRight;
    private int index;
    // Start is called before the first frame update
    void Start()
    {
        // NowCar must be a valid index into Cars. When the key is unset it reads as 0, which picks
        // the first car.
        index = PlayerPrefs.GetInt("NowCar");

        Loadcar(index);

    }

    void FixedUpdate()
    {
        // A press in either setter clears the other flag, so at most one of these branches sends
        // true.
        if (GoLeft)
        {
            Cars[index].GetComponent<Car_Controller>().GoLeft(true);
            Cars[index].GetComponent<Car_Controller>().GoRight(false);
        }
        else
        {
            Cars[index].GetComponent<Car_Controller>().GoLeft(false);
        }

        if (GoRight)
        {
            Cars[index].GetComponent<Car_Controller>().GoRight(true);
            Cars[index].GetComponent<Car_Controller>().GoLeft(false);
        }
        else
        {
            Cars[index].GetComponent<Car_Controller>().GoRight(false);
        }
    }



    void Loadcar(int carIndex)
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            if (carIndex != i)
            {
                Destroy(Cars[i]);
            }

        }
        // The kept car is activated here, so it may start inactive in the scene.
        Cars[carIndex].SetActive(true);
    }

    public void GoLeftCar(bool isPressed)
    {
        if (isPressed==false)
        {
            GoLeft = false;
        }
        else
        {
            GoLeft = true;
            GoRight = false;
        }
    }

    public void GoRightCar(bool isPressed)
    {
        if (isPressed == false)
        {
            GoRight = false;
        }
        else
        {
            GoLeft = false;
            GoRight = true;
        }
    }


    public void QuitGame()
    {
        Application.LoadLevel("StartScene");
    }
}
