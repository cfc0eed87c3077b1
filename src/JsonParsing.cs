/*
 * Fetches this app's promotion list from a web API at startup and caches it in PlayerPrefs and on
 * disk. Awake keeps the object across scene loads and starts the request, whose URL ends in the
 * app identifier; on success Processjson saves the status and app links, then StoreImage downloads
 * each image in turn. Each image is saved as a JPEG under the persistent data path, and HaveAd is
 * set to 1 only when the loop finishes without a failed download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using LitJson;


public class JsonParsing : MonoBehaviour
{

    [HideInInspector]
    public string url;
    /// <summary>
    /// full_thumb_image and FullImage fill in the same order, one entry per kept item; FullImage
    /// gains an entry only for a successful download.
    /// </summary>
    public class ParseJsonData
    {
        public string Status;
        public List<string> full_thumb_image = new List<string>();
        public List<string> Applink = new List<string>();
        public List<Sprite> FullImage = new List<Sprite>();
    }
    ParseJsonData PJD = new ParseJsonData();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        url = "https://apps-api.example/artwork_apps/api/AdvertiseNewApplications/15/" + Application.identifier;
        StartCoroutine(APIcalling());
    }

    IEnumerator APIcalling()
    {

        WWW www = new WWW(url);
        yield return www;
        // On failure nothing is written, so cached keys from an earlier run stay as they were.
        if (www.error == null)
        {
            Processjson(www.text);
        }
    }

    public void Processjson(string JsonString)
    {

        print("Fetching JsonData .................");

        JsonData InfoJson = JsonMapper.ToObject(JsonString);

        PJD.Status = InfoJson["status"].ToString();
        PlayerPrefs.SetString("Status", PJD.Status);

        for (int i = 0; i < InfoJson["data"].Count; i++)
        {
            // Entries with an empty image are skipped. Applink keys and image files are both
            // numbered by position in the kept list, so each link pairs with its image.
            if (InfoJson["data"][i]["full_thumb_image"].ToString() != string.Empty)
            {
                // Example: if data entries 0 and 2 have images and entry 1 does not, their links
                // go to Applink0 and Applink1.
                PlayerPrefs.SetString("Applink" + PJD.full_thumb_image.Count, InfoJson["data"][i]["app_link"].ToString());
                string fulls_iamge = InfoJson["data"][i]["full_thumb_image"].ToString();
                // Only spaces are percent-encoded before the URL is requested.
                fulls_iamge = fulls_iamge.Replace(" ", "%20");
                PJD.full_thumb_image.Add(fulls_iamge);

            }
        }
        // Only the first more_apps entry is read; its count says how many MoreAppLink keys,
        // numbered from 0, are valid.
        PlayerPrefs.SetInt("more_applinks_len", InfoJson["more_apps"][0]["sub_category"].Count);
        for (int i = 0; i < InfoJson["more_apps"][0]["sub_category"].Count; i++)
        {

            PlayerPrefs.SetString("MoreAppLink" + i, InfoJson["more_apps"][0]["sub_category"][i]["app_link"].ToString());
        }


        StartCoroutine(StoreImage(PJD.full_thumb_image));

    }
    IEnumerator StoreImage(List<string> Urls)
    {
        print("store image......" + Urls.Count);
        for (int i = 0; i < Urls.Count; i++)
        {

            print("urls____" + i + "-----" + Urls[i] + "    " + Application.persistentDataPath);
            if (Urls[i] != string.Empty)
            {
                // The 480×800 size is only a start value; LoadImageIntoTexture resizes the texture
                // to the downloaded image.
                Texture2D texture = new Texture2D(480, 800);
                WWW www = new WWW(Urls[i]);
                yield return www;
                // A failed download stores nothing more and leaves the ad not marked ready.
                if (www.error != null)
                {
                    yield break;
                }
                www.LoadImageIntoTexture(texture);

                PJD.FullImage.Add(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0f, 0f)));

                // Files are named texture0, texture1 and so on by list index, matching Applink0,
                // Applink1; totalcount tracks how many have been written.
                string path = Application.persistentDataPath + "/texture" + i;
                print("path___" + i + " ----- " + path);
                File.WriteAllBytes(path, texture.EncodeToJPG());

                PlayerPrefs.SetInt("totalcount", i + 1);
            }
        }
        PlayerPrefs.SetString("HaveAd", "1");
    }
    void Start()
    {


    }


}
