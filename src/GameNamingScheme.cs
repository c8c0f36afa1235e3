/*
 * Sets out a naming pattern as a MonoBehaviour: each field starts with a prefix for its type
 * (str_, int_, flt_, v2_, dic_, btn_ and so on), and a public property repeats the field name with
 * a capital first letter. Apart from initializers, the class's own code touches its fields only
 * through the three wrapping properties, and the Unity callbacks and Fn methods have empty bodies,
 * so the component does nothing while it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏常量
/// </summary>
public class GameNamingScheme : MonoBehaviour
{
    #region 变量声明

    #region 临时变量
    string str_Name;
    char chr_Name;
    byte bte_Byte;
    int int_Age;
    float flt_Value;
    long lng_LongTime;
    double dbl_Net;
    uint uint_Agree;
    bool is_True;
    public bool Is_TimeOut;
    Vector2 v2_pos;
    Vector3 v3_pos;
    Color color_green;
    List<int> list_AllAges;
    Dictionary<int, string> dic_AllItems;
    int[] arr_Ages;
    private const int NUM_KEYVALUE = 1;
    #endregion

    #region 维护变量
    public string Str_Name
    {
        get
        {
            return str_Name;
        }

        set
        {
            str_Name = value;
        }
    }

    /// <summary>
    /// Wraps rtr_Somthing, declared further down with the scene references, so the property takes
    /// the Rtrn_ prefix while the field keeps rtr_.
    /// </summary>
    public RectTransform Rtrn_Somthing
    {
        get
        {
            return rtr_Somthing;
        }

        set
        {
            rtr_Somthing = value;
        }
    }

    public Dictionary<int, string> Dic_AllItems
    {
        get
        {
            return dic_AllItems;
        }

        set
        {
            dic_AllItems = value;
        }
    }
    #endregion

    #region 引用资源变量
    Button btn_Click;
    Image img_Logo;
    Text text_ItemName;
    public Text Text_GameName;
    ScrollRect scroll_Package;
    Toggle toggle_Select;
    public AudioClip audioClip_Bg;
    public AudioClip AudioClip_Bg;
    public AudioSource AudioSource_GameSound;
    #endregion
    #region 变量声明区
    Camera cam_UICamer;
    GameObject obj_Somthing;
    Transform trn_City;
    RectTransform rtr_Somthing;

    /// <summary>
    /// This public field defaults to Star, the first enum value, unless set in the Inspector, while
    /// the private enum_PanleType below starts at End.
    /// </summary>
    public PanleType Enum_PanleType;
    TempDataClass cls_TmepData;
    public TempDataClass Cls_TempData;

    PanleType enum_PanleType = PanleType.End;

    #endregion


    #endregion
    private void Awake()
    {
    }
    #region Unity Mono
    private void Start()
    {
    }


    private void Update()
    {
    }
    #endregion

    #region 页面定义
    public enum PanleType
    {
        Star,
        End,
    }
    #endregion

    #region 组件处理
    private void FnmTestInit()
    {
    }

    public void FnTestInit()
    {
    }

    public void FnGetNameByValue(int uiName)
    {
    }
    #endregion


}
