using UnityEngine;

public class CameraScale : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var referenceHeight =1334 ;
        var referenceWidth = 750;
        int WillUserHeight;
        // Compares height/width against 750/1334; for a 1080x1920 screen, 1.78 > 0.56, so the
        // first branch runs.
        if ((float)Screen.height / Screen.width > (float)referenceWidth / referenceHeight)
        {
            // For 1080x1920 this gives round(1334/1080*1920) = 2372, so the scale is 2372/750,
            // about 3.16.
            WillUserHeight = (int)Mathf.Round((float)referenceHeight / Screen.width * Screen.height);
        }
        else
        {
            WillUserHeight = referenceWidth;
        }
        var vCamera = GetComponent<Camera>();
        float ScaleNeed =(float)WillUserHeight / 750 ;
        // Multiplies the current FOV, so it is applied once in Start; running it again would
        // compound the change.
        vCamera.fieldOfView = vCamera.fieldOfView * ScaleNeed;
    }
}
