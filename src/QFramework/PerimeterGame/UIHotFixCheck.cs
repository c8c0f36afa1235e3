/*
 * Prompt panel that shows the local and server version strings from its UIHotFixCheckData and
 * forwards the OK and NO clicks to that data's OnOk and OnCancel delegates. The data must be in
 * place by OnInit, because the labels are filled once there and never refreshed. Closing the panel
 * is left to those delegates.
 */
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace QFramework.PerimeterGame
{
    // Generate Id:34dd6ba4-f247-46e0-82a3-f1bfb62e272b
    public class UIHotFixCheck : UIPanel
    {
        public const string NAME = "UIHotFixCheck";

        [SerializeField]
        public Text text_tips;
        [SerializeField]
        public Text text_des;
        [SerializeField]
        public Text text_client;
        [SerializeField]
        public Text text_server;
        [SerializeField]
        public Image btn_Ok;
        [SerializeField]
        public Image btn_NO;


        private UIHotFixCheckData mPrivateData = null;

        protected override void ProcessMsg(int eventId, QMsg msg)
        {
        }

        protected override void OnInit(IUIData uiData)
        {
            mData = uiData as UIHotFixCheckData ?? new UIHotFixCheckData();
            TouchEventTrigger.Get(btn_Ok.gameObject).onClick = FnOnOK;
            TouchEventTrigger.Get(btn_NO.gameObject).onClick = FnOnNO;
            text_client.text = "本地版本:V." + mData.Str_LocalVersion;
            text_server.text = "服务器版本:V." + mData.Str_ServerVersion;
        }


        protected override void OnOpen(IUIData uiData)
        {
        }

        protected override void OnShow()
        {
        }

        protected override void OnHide()
        {
        }

        protected override void OnClose()
        {
        }

        void FnOnOK(GameObject obj)
        {
            mData.OnOk();
        }
        void FnOnNO(GameObject obj)
        {
            mData.OnCancel();
        }

        /// <summary>
        /// The setter stores the value both as the base panel's mUIData and locally. The getter
        /// lazily creates an empty instance, so after ClearUIComponents nulls it, a later read gets
        /// a fresh object rather than null.
        /// </summary>
        public UIHotFixCheckData mData
        {
            get
            {
                return mPrivateData ?? (mPrivateData = new UIHotFixCheckData());
            }
            set
            {
                mUIData = value;
                mPrivateData = value;
            }
        }

        protected override void ClearUIComponents()
        {
			text_tips = null;
			text_des = null;
			text_client = null;
			text_server = null;
			btn_Ok = null;
			btn_NO = null;
            mData = null;
        }
    }
}
