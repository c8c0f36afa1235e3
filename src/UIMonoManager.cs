/*
 * Scene-wide UI helper: Awake publishes the instance, Start opens the tips panel at the PopUI
 * level, and the open and hide calls forward to UIManager by panel name.
 */
using UnityEngine;
using QFramework;
using QFramework.Example;

public class UIMonoManager : MonoBehaviour
{
    private static UIMonoManager _self;
    public static UIMonoManager Instance
    {
        get
        {
            return _self;
        }
    }
    public        bool         Is_LoadHotFix;
    private UITips             cls_tips;
    public UITips Cls_UITips
    {
        get
        {
            return cls_tips;
        }
    }

    void Awake()
    {
        _self = this;
    }


    private void OnDestroy()
    {
        _self = null;
    }
    // Use this for initialization
    void Start()
    {
        cls_tips = UIMgr.OpenPanel<UITips>(UILevel.PopUI);
    }

    public void FnShowLoading(int type)
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FnOpenUI(string uiname, int layer = 0, IUIData data = null)
    {
        // The int layer is cast straight to UILevel, so 0 selects the UILevel whose value is 0.
        UIManager.Instance.OpenUI(uiname, (UILevel)layer, data);
    }

    public void FnHideUI(string uiname)
    {
        UIManager.Instance.HideUI(uiname);
    }
}
