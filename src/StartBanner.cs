/*
 * Shows a promotional banner once per install. On its first run it downloads a text list of
 * banners and picks one at random. It then loads that banner's image and shows it only if the
 * image arrived. A saved flag stops any later launch from loading again, and the close and click
 * handlers hide the banner or open its stored site link.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class StartBanner : MonoBehaviour
{
    [SerializeField]
    private string bannersURL = "https://banners.example/banners.txt";
    [SerializeField]
    private GameObject banner;
    [SerializeField]
    private RawImage bannerImage;
    public string siteURL = string.Empty;

    void Start()
    {
        // The "Banner" key reads 0 until the coroutine first sets it, so the download is tried
        // once per install.
        int isExist = PlayerPrefs.GetInt("Banner");
        if (isExist == 0)
        {
            StartCoroutine(ILoadBanner());
        }
    }

    IEnumerator ILoadBanner()
    {
        // Set before the request is made, so a failed download or a bad list still counts as the
        // one attempt.
        PlayerPrefs.SetInt("Banner", 1);
        WWW www = new WWW(bannersURL);
        yield return www;
        if (www.bytes.Length < 3)
        {
            yield break;
        }
        // Decodes the downloaded bytes as UTF-8, leaving out the final three bytes.
        string str = System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length - 3);
        // Each entry is separated by "---"; empty pieces are dropped and each piece is trimmed, so
        // the first line of an entry starts at index 0.
        string[] bannersString = str.Split(new string[] { "---" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < bannersString.Length; i++)
        {
            bannersString[i] = bannersString[i].Trim();
        }

        int random = UnityEngine.Random.Range(0, bannersString.Length);
        string imageURL = bannersString[random].Split('\n')[0];
        siteURL = bannersString[random].Split('\n')[1];

        www = new WWW(new Uri(imageURL).ToString());
        yield return www;
        // The banner is shown only if a texture came back and it is wider than 10 pixels.
        if (www.texture != null)
        {
            if (www.texture.width > 10)
            {
                bannerImage.texture = www.texture;
                banner.SetActive(true);
            }
        }
    }

    public void CloseBanner()
    {
        banner.SetActive(false);
    }

    /// <summary>
    /// Opens the link taken from the chosen entry; before any load it is still an empty string.
    /// </summary>
    public void ClickBanner()
    {
        Application.OpenURL(siteURL);
    }
}
