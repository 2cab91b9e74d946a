/*
 * Shows the saved Record and migrates the OpenCars string once. When Version is 0, which is also
 * its value when unset, each '1' becomes '2' and each '2' becomes '3'. Version is then set to 1,
 * so the migration does not run again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecordScript : MonoBehaviour
{
    public Text table;
    public GameObject tabletext;
    // Start is called before the first frame update
    void Start()
    {
        
        char[] opencars = PlayerPrefs.GetString("OpenCars").ToCharArray();
        table = tabletext.GetComponent<Text>();
        table.text = "Record: "+ PlayerPrefs.GetInt("Record").ToString();
        if (PlayerPrefs.GetInt("Version") == 0)
        {
            for(int i=0; i < opencars.Length; i++)
            {
                // The '2' test runs before the '1' test, so a '1' just changed to '2' is not
                // raised again to '3'.
                if(opencars[i]=='2')
                {
                    opencars[i] = '3';
                }
                if(opencars[i] == '1')
                {
                    opencars[i] = '2';
                }
                
            }
            
            PlayerPrefs.SetString("OpenCars", new string(opencars));
            PlayerPrefs.SetInt("Version", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NewRecord(int record)
    {
        // The text comes from the stored Record, not from the record argument.
        table.text = "Record: " + PlayerPrefs.GetInt("Record").ToString();
    }
}
