/*
 * Carries two version strings and callbacks for the two choices to a panel.
 */
using System;

namespace QFramework.PerimeterGame
{
    public class UIHotFixCheckData : UIPanelData
    {
        public string Str_LocalVersion;
        public string Str_ServerVersion;
        public Action OnOk;
        public Action OnCancel;
    }
}
