/*
 * On Start, asks the device location service for a position, reverse-geocodes it with the Google
 * Geocoding XML API, and stores the country's short code in PlayerPrefs under playerPrefsKey,
 * showing each step in the Status text. PushData separately sends the account name, a stored
 * e-mail and that stored country to the subscribe URL as an HTTP GET.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public class WWWFormScore : MonoBehaviour {

    WWWForm form;

    private string highscore_url = "www.scores.example/xee/subscribe.php";
    private string playName = "Player 1";
    private int score = -1;

    private string City = string.Empty;
    private string Name = string.Empty;
    public ChooseAccount Account;

    private string Email;

    public Text Status;
    //---------------Country Name -------------

    public string playerPrefsKey = "Country";

    // Use this for initialization
    void Start ()
    {
       getGeographicalCoordinates();

    }
    /// <summary>
    /// A coroutine, so it must be run with StartCoroutine; without the "PlayerGPS" key it requests
    /// the bare highscore_url with no query parameters.
    /// </summary>
    public IEnumerator PushData()
    {
            if (PlayerPrefs.HasKey("PlayerGPS"))
            {
                Email = PlayerPrefs.GetString("PlayerGPS");
                Name = Account.ToString();
                City = PlayerPrefs.GetString("Country");
                highscore_url = "https://www.scores.example/xee/subscribe.php?name=" + WWW.EscapeURL(Name) +"&email=" + WWW.EscapeURL(Email) +"&city=" + WWW.EscapeURL(City);
            }

            WWW www = new WWW(highscore_url);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("Loading Error" + www.error);
            }
            else
              Debug.Log("Success"+Email);
    }

    public enum ChooseAccount
    {
        Melvovel, Zennetor, Tag, Belderix, PrireTia,Dalnenex,Gamebook,Velrodex
    }

    //-------------Country Name------------
    public void getGeographicalCoordinates()
    {
        // Does nothing if the user has location turned off; the country is then whatever an
        // earlier run stored.
        if (Input.location.isEnabledByUser == true)
        {
            StartCoroutine(getGeographicalCoordinatesCoroutine());
        }
    }

    IEnumerator getGeographicalCoordinatesCoroutine()
    {
        Status.text = "coroutine Working";
        Input.location.Start();

        // Polls once a second while the service is Initializing, for at most 20 tries (about 20
        // seconds); reaching zero counts as a timeout.
        int maximumWait = 20;

        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            Status.text = "Wait Start";
            yield return new WaitForSeconds(1f);
            Status.text = "Wait Over";
            maximumWait--;
        }

        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Status.text = "Input location Stop";
            Input.location.Stop();
            yield break;
        }

        var latitude = Input.location.lastData.latitude;
        var longitude = Input.location.lastData.longitude;

        Input.location.Stop();

        // Coordinates use the invariant culture so the decimal separator is always a dot, whatever
        // the device locale.
        WWW www = new WWW("https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&sensor=true");
        yield return www;

        // Check returned error
        if (www.error != null)
        {
            Status.text = www.error;
            yield break;
        }

        // Load the returned XML-string into an XmlDocument
        XmlDocument reverseGeocodeResult = new XmlDocument();
        reverseGeocodeResult.LoadXml(www.text);

        Status.text = www.text;

        // check the status
        if (reverseGeocodeResult.GetElementsByTagName("status").
        Item(0).ChildNodes.Item(0).Value != "OK")
        {
            // Any status other than OK ends here without touching the stored country.
            yield break;
        }

        string countryCode = null;
        bool countryFound = false;
        // Only the first result is read; each address_component overwrites countryCode with its
        // short_name, and the loop stops after the first component typed country, so countryCode
        // ends as that component's short name.
        foreach (XmlNode result in reverseGeocodeResult.GetElementsByTagName("result").Item(0).ChildNodes)
        {
            if (result.Name == "address_component")
            {
                Status.text = "address.components";
                foreach (XmlNode component in result.ChildNodes)
                {
                    Status.text = "in last foreach";
                    if (component.Name == "short_name")
                    {
                        countryCode = component.FirstChild.Value;
                    }
                    if (component.Name == "type" && component.FirstChild.Value == "country")
                    {
                        countryFound = true;
                    }
                }

                if (countryFound == true)
                {
                    break;
                }             
            }
        }
      
        if (countryFound == true && countryCode != null)
        {
            PlayerPrefs.SetString(playerPrefsKey, countryCode);
        }
        Status.text = "Coutry " + PlayerPrefs.GetString(playerPrefsKey);
    }

  
}
