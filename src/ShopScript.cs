/*
 * Runs the car shop: it shows one entry of Cars at a time, steps between them, and buys or selects
 * the shown car. A car counts as owned when its index digit appears in the OpenCars string in
 * PlayerPrefs; NowCar holds the selected car and MyCoins the balance. Start turns the base
 * CarPrice values into displayed prices, and BuyCar updates them after a purchase. Start, NextCar
 * and BackCar share the same labels: Take for an owned car, Buy with the cost for an unowned one,
 * and Now for the selected car.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ShopScript : MonoBehaviour
{
    public GameObject Platform;
    public GameObject[] Cars;
    public GameObject Car1;
    public GameObject Car2;
    public GameObject Car3;
    public GameObject Car4;
    public Text costText;
    public Text MyC;
    public Text BuyButton;
    private string OpenCars;
    private int MyCoins;
    public int[] CarPrice= new int [10];
    private int CarIndex;
    private float speed = 30;
    private int CarNow=-1;
    string coinsLabel = "Coins: ";
    // Start is called before the first frame update
    void Start()
    {
        // CarIndex starts at 0, so the shop opens on the first car.
        Cars[CarIndex].SetActive(true);
        OpenCars = PlayerPrefs.GetString("OpenCars");
        CarNow = PlayerPrefs.GetInt("NowCar");
        MyCoins = PlayerPrefs.GetInt("MyCoins");
        MyC.text = coinsLabel+MyCoins.ToString();
        // Only the in-memory copy gets "0". It reaches PlayerPrefs with the next purchase, after
        // which car 0 counts as owned.
        OpenCars = OpenCars + "0";
        if (PlayerPrefs.GetString("OpenCars").Contains(CarIndex.ToString()))
        {
            costText.text = string.Empty;
            BuyButton.text = "Take";
        }
        else
        {
            costText.text = CarPrice[CarIndex].ToString();
            BuyButton.text = "Buy";
        }
        if (CarIndex == CarNow)
        {
            BuyButton.text = "Now";
        }

        for (int i = 0; i < Cars.Length; i++)
        {
            if (i!=CarIndex)
            {
                Cars[i].SetActive(false);
            }
        }

        // Each unowned car's price gains the sum of all earlier base prices. The loop runs from
        // the top down, so each sum reads earlier prices before they are raised. Example: base
        // prices 0, 100, 200, 300 with car 1 owned give car 3 300+0+100+200 = 600 and car 2
        // 200+0+100 = 300, while car 1 stays 100.
        for (int i=Cars.Length-1; i>0; i--)
        {
            if (!PlayerPrefs.GetString("OpenCars").Contains(i.ToString()))
            {
                for (int a = 0; a < i; a++)
                {
                    if (i != a)
                    {
                        CarPrice[i] += CarPrice[a];
                    }
                    
                }
            }
        }

        // Loading BanScene does not end this method, so the price pass below still runs.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Application.LoadLevel("BanScene");
            }
        }

        // Each owned car lowers every later price by the gap between its price and the one before
        // it. Continuing the example, car 1's gap is 100-0 = 100, so car 2 drops to 200 and car 3
        // to 500.
        for (int i=0; i<Cars.Length; i++)
        {
            if (PlayerPrefs.GetString("OpenCars").Contains(i.ToString()) && i > 0)
            { int priceGap =CarPrice[i] - CarPrice[i - 1];
                for (int a = (i+1); a < Cars.Length; a++)
                {
                    CarPrice[a] -= priceGap;
                }
            }
        }
    }

    void FixedUpdate()
    {
        Platform.transform.Rotate(Vector3.up * speed * Time.deltaTime);
        Car1.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
        Car2.transform.Rotate(Vector3.up * speed * Time.deltaTime);
        Car3.transform.Rotate(Vector3.up * speed * Time.deltaTime);
        Car4.transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }



    public void NextCar()
    {
        // At the last car the call is ignored, so CarIndex never runs past the end.
        if (CarIndex == Cars.Length-1)
        {
            return;
        }
        Cars[CarIndex].SetActive(false);
        // The compound assignment moves CarIndex before it is used as the index.
        Cars[CarIndex+=1].SetActive(true);

        if (PlayerPrefs.GetString("OpenCars").Contains(CarIndex.ToString()))
        {
            costText.text = string.Empty;
            BuyButton.text = "Take";
        }
        else
        {
            costText.text = CarPrice[CarIndex].ToString();
            BuyButton.text = "Buy";
        }
        if (CarIndex == CarNow)
        {
            BuyButton.text = "Now";
        }
    }

    public void BackCar()
    {
        // At the first car the call is ignored, so CarIndex never goes below 0.
        if (CarIndex == 0)
        {
            return;
        }
        Cars[CarIndex].SetActive(false);
        Cars[CarIndex -= 1].SetActive(true);

        if (PlayerPrefs.GetString("OpenCars").Contains(CarIndex.ToString()))
        {
            costText.text = string.Empty;
            BuyButton.text = "Take";
        }
        else
        {
            costText.text = CarPrice[CarIndex].ToString();
            BuyButton.text = "Buy";
        }
        if (CarIndex == CarNow)
        {
            BuyButton.text = "Now";
        }
    }

    /// <summary>
    /// An owned car that is not selected becomes the selected car. An owned car that is already
    /// selected does nothing. An unowned car is bought if the balance covers its price.
    /// </summary>
    public void BuyCar()
    {
        if (PlayerPrefs.GetString("OpenCars").Contains(CarIndex.ToString()) && CarIndex!=CarNow)
        {
            PlayerPrefs.SetInt("NowCar", CarIndex);
            CarNow = CarIndex;
            BuyButton.text = "Now";
        }
        else
        {
            
            if (!PlayerPrefs.GetString("OpenCars").Contains(CarIndex.ToString()))
            {

                int priceGap;

                    // A car is affordable when MyCoins >= price; for example, 150 coins against a
                    // price of 200 gives -50, and the method returns.
                    if (MyCoins-CarPrice[CarIndex]<0)
                    return;
                

                // The in-memory string still carries the "0" added in Start, so saving it also
                // marks car 0 as owned.
                OpenCars = OpenCars + CarIndex;
                PlayerPrefs.SetString("OpenCars", OpenCars);
                OpenCars = PlayerPrefs.GetString("OpenCars");
                costText.text = string.Empty;
                BuyButton.text = "Take";
                // The new balance is worked out from the value cached in Start and reduced by
                // earlier purchases in this scene.
                PlayerPrefs.SetInt("MyCoins", MyCoins - CarPrice[CarIndex]);
                MyCoins -= CarPrice[CarIndex];
                MyC.text = coinsLabel+MyCoins.ToString();
                // Later prices lose the same gap as in Start, so they stay consistent without a
                // reload. Car 0 has no car before it, and as in Start it lowers nothing.
                priceGap= CarIndex > 0 ? CarPrice[CarIndex] - CarPrice[CarIndex-1] : 0;
                for (int i = (CarIndex+1); i < Cars.Length; i++)
                {
                    
                    CarPrice[i] -= priceGap;
                }
            }
        }
    }

    public void BreakSet()
    {
        // Clears ownership and selection in PlayerPrefs. Displayed prices keep their current
        // values until Start runs again.
        PlayerPrefs.SetString("OpenCars", string.Empty);
        OpenCars = string.Empty;
        PlayerPrefs.SetInt("NowCar", 0);
        BuyButton.text = "Buy";
        // The stored selection returns to car 0, but CarNow -1 matches no index, so no label shows
        // Now until the scene reloads.
        CarNow = -1;
    }

    public void BackButton()
    {
        Application.LoadLevel("StartScene");
    }
    
}
