/*
 * A toast-style tip. Init resets colour, position and scale and hides the object; Show sets the
 * text, sizes the background to fit it and scales it in. Once the wait time runs out, Update fades
 * the text and background to transparent with DOTween, and the owning UITips then recycles the tip
 * by its id. ChangeType steps the tip upward in two stages and recycles it on a third call.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TipsShow : MonoBehaviour {
    public int n_id;
    private float f_waitTime = 1.0f;
    public bool b_isActive;

    private UnityEngine.UI.Image ui_win;
    public UnityEngine.UI.Text ui_text;
    public RectTransform rectTranform;
    public int TypeState;
    public bool b_ismove;
    public QFramework.Example.UITips cls_TipsControl;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!b_isActive)
        {
            return;
        }
        // The countdown runs only before fading starts; once b_ismove is set it is never
        // decremented again, so the fade triggers only once.
        if (f_waitTime > 0.0f && !b_ismove)
        {
            f_waitTime -= Time.deltaTime;
        }
        if (f_waitTime <= 0.0f)
        {
            f_waitTime = 1.5f;
            b_ismove = true;
            BegionClose();
        }
        
	}

    /// <summary>
    /// Both fades share one duration, but only the background tween's completion calls EndClose.
    /// </summary>
    private void BegionClose(float time = 1.0f)
    {
        ui_text.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), time);
        ui_win.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), time).OnComplete(EndClose);
    }

    private void EndClose()
    {
        cls_TipsControl.FnRecycleTips(n_id);
    }

    /// <summary>
    /// State 0 moves to local y 50 and state 1 to local y 100, each over 0.1 seconds; state 2
    /// recycles immediately. Init resets the state to 0.
    /// </summary>
    public void ChangeType()
    {
        switch (TypeState)
        {
            case 0:
                TypeState = 1;
                transform.DOLocalMoveY(50, 0.1f);
                break;
            case 1:
                TypeState = 2;
                transform.DOLocalMoveY(100, 0.1f);
                break;
            case 2:
                EndClose();
                break;
        }
    } 
    public void Show(string tips)
    {
        b_isActive = true;
        ui_text.text = tips;
        // The background is the text's preferred width plus 30 of padding and a fixed 40 high; for
        // example, a preferred width of 120 gives 150 by 40.
        rectTranform.sizeDelta = new Vector2(ui_text.preferredWidth + 30, 40);
        ui_text.Rebuild(UnityEngine.UI.CanvasUpdate.PreRender);
        ui_win.gameObject.SetActive(true);
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    public void Init()
    {
        ui_win.DOKill();
        ui_text.DOKill();
        transform.DOKill();
        // Init must run before Show, because ui_win is private and is assigned only here.
        TypeState = 0;
        if (ui_win == null)
        {
            ui_win = this.GetComponent<UnityEngine.UI.Image>();
        }
        if (ui_text == null)
        {
            ui_text = ui_win.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
        }
        if (rectTranform == null)
        {
            rectTranform = transform.GetComponent<RectTransform>();
        }
        f_waitTime = 1.5f;
        b_ismove = false;
        // Resetting to the origin at 0.8 scale gives Show's scale tween to 1 a starting point.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one * 0.8f;
        ui_text.color = Color.white;
        ui_win.color = Color.white;


        this.gameObject.SetActive(false);
        b_isActive = false;
    }
}
