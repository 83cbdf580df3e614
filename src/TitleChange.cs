/*
 * Picks the title image's sprite by using the app's country code as an index into titleSprite, and
 * falls back to the US entry when that lookup throws. It then scales the image to 1 for KR and 1.2
 * for every other country.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleChange : MonoBehaviour
{
    private Image _image;
    public Sprite[] titleSprite = new Sprite[4];

    private void Start()
    {
        try
        {
            _image = GetComponent<Image>();
            
        }
        catch
        {
        }
        if (_image != null)
        {
            try
            {
                _image.sprite = titleSprite[(int)Singleton<AppInfomation>.Instance.countryCode];
                
            }
            catch
            {
                _image.sprite = titleSprite[(int)CountryCode.US];
            }
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.KR)
            {
                _image.transform.localScale = Vector3.one;
            }
            else
            {
                _image.transform.localScale = Vector3.one * 1.2f;
            }
        }
    }
}
