/*
 * Provides parameterless public methods that each load a named scene, quit the application or show
 * an ad. Start initializes the ads SDK where ads are supported, and otherwise sends an offline
 * player to BanScene. The two game-start methods check network reachability and route offline
 * players to BanScene instead of their game scene. Coins are kept in PlayerPrefs under MyCoins,
 * the same key the shop, level purchase and car code read and write.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ButtonController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        else
        {
            // The offline check runs only when ads are unsupported, so an offline player on a
            // supported platform stays in this scene.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Application.LoadLevel("BanScene");
            }
        }

    }

    public void StartButtonScript1()
    {
        // Any reachability other than NotReachable counts as online, whether over a carrier or a
        // local network.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.LoadLevel("GameScene1");
            Debug.Log("Connected");
        }
        else
        {
            Application.LoadLevel("BanScene");
            Debug.Log("Disconnected");
        }
        
    }

    public void StartButtonScript2()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.LoadLevel("GameScene2");
            Debug.Log("Connected");
        }
        else
        {
            Application.LoadLevel("BanScene");
            Debug.Log("Disconnected");
        }
    }

    public void ExitButtonScript()
    {
        Application.Quit();
    }

    public void ShopButton()
    {
        Application.LoadLevel("Shop");
    }
    
    public void GetCoinsButton()
    {
        // When no ad is ready, the call does nothing and no coins are given.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            // The 20 coins are credited in the same call that starts the ad.
            PlayerPrefs.SetInt("MyCoins", PlayerPrefs.GetInt("MyCoins") + 20);
        }
    }
    public void RuleButton()
    {
        Application.LoadLevel("RuleScene");
    }

    public void BackButton()
    {
        Application.LoadLevel("StartScene");
    }

}
