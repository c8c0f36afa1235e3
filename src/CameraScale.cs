using UnityEngine;

public class CameraScale : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var referenceHeight =1334 ;
        var referenceWidth = 750;
        int WillUserHeight;
        // Only a screen taller than 1334/750 widens the view: its height at the reference width
        // over the reference height, e.g. 1125x2436 gives round(750/1125*2436) = 1624, 1624/1334.
        if ((float)Screen.height / Screen.width > (float)referenceHeight / referenceWidth)
        {
            WillUserHeight = (int)Mathf.Round((float)referenceWidth / Screen.width * Screen.height);
        }
        else
        {
            WillUserHeight = referenceHeight;
        }
        var vCamera = GetComponent<Camera>();
        float ScaleNeed =(float)WillUserHeight / referenceHeight ;
        // Multiplies the current FOV, so it is applied once in Start; running it again would
        // compound the change.
        vCamera.fieldOfView = vCamera.fieldOfView * ScaleNeed;
    }
}
