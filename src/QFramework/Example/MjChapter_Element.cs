/*
 * Builds the chapter list on Awake by making one copy of the template item for each chapter entry
 * from ChapterDataControl, passing the entry's int key to CopySelf. The template itself is then
 * hidden.
 */
using UnityEngine;
using QFramework;
using System.Collections.Generic;
using DorraRo.Extension;

namespace QFramework.Example
{
    public class MjChapter_Element : UIElement
    {
        List<MjChapterItemElement> mChapterItemList;
        [SerializeField]
        public MjChapterItemElement MjChapterItemElement;
        void Awake()
        {
            mChapterItemList = new List<MjChapterItemElement>();
            ChapterDataControl.Instance.FnGetAllChapterData().ForEach(delegate (int k, ChapterData v)
            {
                mChapterItemList.Add(MjChapterItemElement.CopySelf(k));
            });
            MjChapterItemElement.SetActive(false);
        }

        protected override void OnBeforeDestroy()
        {
        }

        public void Clear()
        {
            // Only the template reference is dropped here; the copies stay in mChapterItemList.
            MjChapterItemElement = null;
        }

        public override string ComponentName
        {
            get { return "MjChapter_Element"; }
        }
    }
}
