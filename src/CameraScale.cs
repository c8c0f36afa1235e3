using UnityEngine;

public class CameraScale : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var referenceHeight =1334 ;
        var referenceWidth = 750;
        int WillUserHeight;
        // The game is landscape at 1334x750. A screen narrower than that, such as 4:3, widens the
        // view by its height at width 1334 over 750, so the scene keeps its width: 2048x1536 gives
        // round(1334/2048*1536) = 1000, 1000/750. A wider screen keeps the view.
        if ((float)Screen.height / Screen.width > (float)referenceWidth / referenceHeight)
        {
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
