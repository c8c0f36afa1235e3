using UnityEngine;

/// <summary>
/// 每帧旋转。
/// </summary>
public class UIRotationZ : MonoBehaviour
{
    #region 变量

    [SerializeField] float mSpeed = 100;     //旋转速度

    private RectTransform selfRect;

    #endregion

    #region 系统方法

    // Use this for initialization
    void Awake()
    {
        selfRect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Adds mSpeed degrees per second around Z; a negative speed turns the other way.
        selfRect.localEulerAngles += new Vector3(0, 0, mSpeed * Time.deltaTime);
    }

    #endregion
}
