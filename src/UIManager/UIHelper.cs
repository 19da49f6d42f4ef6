using System.Collections.Generic;

namespace UIManager
{
    /// <summary>
    /// Back-button navigation. Pages that open another page through it leave themselves on a
    /// stack of cached pages, and CurPagePrams carries the parameters of the screen being opened.
    /// A page may take over the back button by setting BackCallback (cleared on every page switch).
    /// </summary>
    public class UIHelper : Single<UIHelper>
    {
        public BaseUiParams CurPagePrams;
        public BackBtnCallback BackCallback;

        private List<BaseUiParams> mPageCaches = new List<BaseUiParams>();

        /// <summary>
        /// Remembers cur as the page to come back to and makes next the parameters of the screen
        /// about to open. Caching the page that is already on top only replaces it.
        /// </summary>
        public void SaveCachePageParams(BaseUiParams cur, BaseUiParams next = null)
        {
            if (cur != null)
            {
                int last = mPageCaches.Count - 1;
                if (last >= 0 && mPageCaches[last].m_name == cur.m_name)
                {
                    mPageCaches[last] = cur;
                }
                else
                {
                    mPageCaches.Add(cur);
                }
            }
            CurPagePrams = next;
        }

        /// <summary>
        /// Runs the page's own back handler if it set one; otherwise reopens the last cached page
        /// with its parameters, or the main page when nothing is cached.
        /// </summary>
        public void PressBackBtn()
        {
            if (BackCallback != null)
            {
                BackCallback();
                return;
            }

            if (mPageCaches.Count == 0)
            {
                UIHandler.Instance.ShowMainPage();
                return;
            }

            BaseUiParams last = mPageCaches[mPageCaches.Count - 1];
            mPageCaches.RemoveAt(mPageCaches.Count - 1);
            CurPagePrams = last;
            if (last.m_ui_type == UIType.UI_CONRTOL)
            {
                UIHandler.Instance.ShowControl(last.m_name);
            }
            else if (last.m_name == "MainPage")
            {
                UIHandler.Instance.ShowMainPage();
            }
            else
            {
                UIHandler.Instance.ShowPage(last.m_name, last.m_is_anim);
            }
        }

        public void ClearPageCaches()
        {
            mPageCaches.Clear();
        }

        public void Reset()
        {
            mPageCaches.Clear();
            CurPagePrams = null;
            BackCallback = null;
        }
    }
}
