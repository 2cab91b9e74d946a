/*
 * Unlocks level 2 for Price coins by appending "2" to the MyLevels string in PlayerPrefs and
 * deducting the price from MyCoins. Button2 is destroyed right after a purchase, and again in
 * every later Start that finds "2" in MyLevels.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;


public class BuyLevel : MonoBehaviour
{
    public GameObject Button2;
    int Coins;
    public int Price;

    void Start()
    {
        Coins = PlayerPrefs.GetInt("MyCoins");
        
        if (PlayerPrefs.GetString("MyLevels") == null)
        {
            PlayerPrefs.SetString("MyLevels", string.Empty);
        }
        
     
        if (PlayerPrefs.GetString("MyLevels").Contains("2"))
        {
            Destroy(Button2);
        }
        
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BuyLevel2()
    {
        // The test means Coins >= Price: with 50 coins and a price of 50 the result is 0, so the
        // purchase goes through. Coins is the value read in Start.
        if (Coins-Price>-1)
        {
            PlayerPrefs.SetString("MyLevels", PlayerPrefs.GetString("MyLevels")+"2");
            PlayerPrefs.SetInt("MyCoins", PlayerPrefs.GetInt("MyCoins") - Price);
            Destroy(Button2);
        }
    }
}
