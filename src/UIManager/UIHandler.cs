/*
 * Keeps one shared controller that switches full-screen pages, shows reusable controls, queues
 * dialogs one at a time and cross-fades or slides the background between two textures. ShowPage
 * records a request in PageSlots and puts it on PageQueue. SwitchPage then takes it off the queue,
 * resets timers, network state, dialogs and non-global controls, and ages every cached page and
 * control. After that it either reuses the page in mPageTable or loads its prefab, and Switch
 * updates the current and last page names and starts the page. Each page or control keeps a
 * LifeTimes count that every switch lowers and every show resets, so an entry not shown for
 * several switches is destroyed. Callbacks and page starts go to HotfixManager first, and the
 * direct call runs only when TryDoHotfix returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using ResourceLoad;
using NetworkFrame;

namespace UIManager
{
    public class UIHandler
    {
        /// <summary>
        /// Offsets measured from Config.ViewSize and read again on each access, so they follow a
        /// change of view size; Point_Right, half a view width to the right, is where sliding pages
        /// and backgrounds start.
        /// </summary>
        private class Points
        {
            public static Vector3 Point_Zero = Vector3.zero;
            public static Vector3 Point_Left
            {
                get
                {
                    return new Vector3(-Config.ViewSize.x, 0, 0);
                }
            }
            public static Vector3 Point_Right
            {
                get
                {
                    return new Vector3(Config.ViewSize.x / 2, 0, 0);
                }
            }
            public static Vector3 Point_Top
            {
                get
                {
                    return new Vector3(0, Config.ViewSize.y / 2, 0);
                }
            }
            public static Vector3 Point_Bottom
            {
                get
                {
                    return new Vector3(0, Config.ViewSize.y / 2, 0);
                }
            }
        }

        /// <summary>
        /// Chosen through the SwitchStyle setter, which turns each value into the needBgAnim and
        /// needInitAnim flags.
        /// </summary>
        public enum PAGE_SWITCH_STYLE
        {
            INIT_NOTANIM_WITH_BG_NOTANIM = 0,
            INIT_NOTANIM_WITH_BG_ANIM,
            INIT_ANIM_WITH_BG_NOTANIM,
            INIT_ANIM_WITH_BG_ANIM,
        }

        /// <summary>
        /// Seconds for a page to slide in, and the default slide time for a background switch.
        /// </summary>
        public const float delay = 0.3f;

        /// <summary>
        /// Number of page switches a page or control may go without being shown before ClearMemory
        /// destroys it.
        /// </summary>
        public static int LIFE_TIMES = 3;

        /// <summary>
        /// Instantiated pages keyed by page name; an entry can hold a destroyed object, which Unity
        /// compares equal to null, so callers test for null before using it.
        /// </summary>
        private Dictionary<string, GameObject> mPageTable = new Dictionary<string, GameObject>();

        /// <summary>
        /// Instantiated controls keyed by control name; RegisterControl keeps the first object
        /// stored under a name.
        /// </summary>
        private Dictionary<string, GameObject> mControlTable = new Dictionary<string, GameObject>();

        /// <summary>
        /// Per-control settings and age counter; an entry stays after its control is destroyed,
        /// with LifeTimes set to -1.
        /// </summary>
        private Dictionary<string, ControlInfo> ControlSlots = new Dictionary<string, ControlInfo>();

        /// <summary>
        /// Per-page request data reused across shows; every page that reaches mPageTable arrives
        /// through a slot, so DestroyPage can index this table for any loaded page.
        /// </summary>
        private Dictionary<string, PageInfo> PageSlots = new Dictionary<string, PageInfo>();

        /// <summary>
        /// Pending page requests; SwitchPage takes off one per call.
        /// </summary>
        private Queue<PageInfo> PageQueue = new Queue<PageInfo>();

        /// <summary>
        /// The head is the dialog on screen or still loading; the ones behind it wait until
        /// DestroyDialog removes the head.
        /// </summary>
        private Queue<DialogInfo> DialogQueue = new Queue<DialogInfo>();

        private string mCurrentPage = string.Empty;

        /// <summary>
        /// Set by Switch to the page that was current before the latest switch; ShowLastPage
        /// returns to it.
        /// </summary>
        private string mLastPage = string.Empty;

        private string curBgName = string.Empty;

        private Transform mMainPanel;

        private BoxCollider mainBgCollider;

        /// <summary>
        /// SwitchBG swaps the objects held by mainBg and assistBg after a transition, so MainBG
        /// returns whichever texture is in front, not always the object named MainBG.
        /// </summary>
        private UITexture mainBg;

        private UITexture assistBg;

        private Transform mThreeDimPanel;

        private Camera mThreeDimCamera;

        private Camera mMainCamera;

        private static UIHandler mInstance;

        private bool needBgAnim = false;

        private bool needInitAnim = false;

        private int switchViewIndex;

        private int helpParam;

        private Card helpCard;

        public int SwitchViewIndex
        {
            get
            {
                return switchViewIndex;
            }
            set
            {
                switchViewIndex = value;
            }
        }

        public int HelpParam
        {
            get
            {
                return helpParam;
            }
            set
            {
                helpParam = value;
            }
        }

        public Card HelpCard
        {
            get
            {
                return helpCard;
            }
            set
            {
                helpCard = value;
            }
        }

        public PAGE_SWITCH_STYLE SwitchStyle
        {
            get
            {
                return PAGE_SWITCH_STYLE.INIT_NOTANIM_WITH_BG_NOTANIM;
            }
            set
            {
                // Sets two flags: needBgAnim decides whether SwitchBG with isAnim slides, and
                // needInitAnim decides whether a page loaded for the first time may slide in.
                switch (value)
                {
                    // Unknown enum values fall through to the first case and turn off both
                    // animations.
                    default:
                    case PAGE_SWITCH_STYLE.INIT_NOTANIM_WITH_BG_NOTANIM:
                        this.needBgAnim = false;
                        this.needInitAnim = false;
                        break;
                    case PAGE_SWITCH_STYLE.INIT_NOTANIM_WITH_BG_ANIM:
                        this.needBgAnim = true;
                        this.needInitAnim = false;
                        break;
                    case PAGE_SWITCH_STYLE.INIT_ANIM_WITH_BG_NOTANIM:
                        this.needBgAnim = false;
                        this.needInitAnim = true;
                        break;
                    case PAGE_SWITCH_STYLE.INIT_ANIM_WITH_BG_ANIM:
                        this.needBgAnim = true;
                        this.needInitAnim = true;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Lazily created shared instance; the class is a plain object, so it is built with new
        /// rather than added to a scene.
        /// </summary>
        public static UIHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new UIHandler();
                }
                return mInstance;
            }
        }

        public Transform MainPanel
        {
            get
            {
                // The object is found by name once and cached; after it is destroyed the cached
                // field compares equal to null and the lookup runs again.
                if (mMainPanel == null)
                {
                     mMainPanel = GameObject.Find("MainPanel").transform;
                }
                return mMainPanel;
            }
        }

        public UITexture MainBG
        {
            get
            {
                if (mainBg == null)
                {
                    mainBg = GameObject.Find("MainBG").GetComponent<UITexture>();
                }
                return mainBg;
            }
        }

        public BoxCollider MainBGCollider
        {
            get
            {
                // Always finds the object named MainBG, even after SwitchBG has swapped which
                // texture MainBG returns.
                if (mainBgCollider == null)
                {
                    mainBgCollider = GameObject.Find("MainBG").GetComponent<BoxCollider>();
                }
                return mainBgCollider;
            }
        }

        public UITexture AssistBG
        {
            get
            {
                if (assistBg == null)
                {
                    assistBg = GameObject.Find("AssistBG").GetComponent<UITexture>();
                }
                return assistBg;
            }
        }

        public Camera MainCamera
        {
            get
            {
                if (mMainCamera == null)
                {
                    mMainCamera = GameObject.Find("MainCamera").camera;
                }
                return mMainCamera;
            }
        }

        /// <summary>
        /// Runs on every page switch before the new page appears: resets the timer and network
        /// handlers, empties the dialog queue, zeroes the error count, releases the wait lock and
        /// hides each control not marked global. Emptying the queue does not destroy a dialog
        /// object already created.
        /// </summary>
        public void Clear()
        {
            Single<TimerMgr>.Instance.Clear();
            NetworkHandler.Instance.Clear();
            ClearDialogs();
            MainMgr.Instance.errCount = 0;
            WaitFlower.get_single().end_lock();

            // Only hides controls; the table is not changed inside the loop.
            foreach (string control in mControlTable.Keys)
            {
                if( ControlSlots[control].global == false )
                {
                    UIHandler.Instance.HideControl(control);
                }
            }
        }

        /// <summary>
        /// Needs the current page to be in the table, because the dictionary indexer throws
        /// otherwise, for example before any page has been shown, when mCurrentPage is still empty.
        /// </summary>
        public GameObject GetCurrentPage()
        {
            return mPageTable[mCurrentPage];
        }

        public String GetCurrentPageName()
        {
            return mCurrentPage;
        }

        public GameObject GetPage(String pageName)
        {
            if (LoadedPage(pageName))
            {
                return mPageTable[pageName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces the background at once: the new texture goes straight onto the front texture
        /// and the helper texture is hidden.
        /// </summary>
        public void SwitchBG(string bgName, BGFit.FitStyle style)
        {
            if (string.IsNullOrEmpty(bgName))
            {
                return;
            }

            // LoadBg returns through a callback, so the changes below happen only once the texture
            // arrives.
            ResourceHandler.Instance.LoadBg(bgName, (bg) =>
                {
                    curBgName = bgName;
                    MainBG.enabled = true;
                    MainBG.mainTexture = bg;

                    var fit = MainBG.GetComponent<BGFit>();
                    fit.SwitchFitStyle(style);

                    // White colour restores full alpha, which the fade variant may have set to
                    // zero on this texture.
                    MainBG.color = Color.white;
                    // The front texture sits at depth 300 and the hidden helper at 310.
                    MainBG.transform.localPosition = Points.Point_Zero + new Vector3(0, 0, 300);
                    AssistBG.enabled = false;
                    AssistBG.transform.localPosition = Points.Point_Zero + new Vector3(0, 0, 310);
                }
            );
        }

        /// <summary>
        /// Always slides, even if the switch style turns background animation off.
        /// </summary>
        public void SwitchBG(string bgName)
        {
            SwitchBG(bgName, BGFit.FitStyle.Stretch, delay);
        }

        /// <summary>
        /// Slides only when both the caller asks for it and needBgAnim is set; otherwise it swaps
        /// at once.
        /// </summary>
        public void SwitchBG(string bgName, bool isAnim)
        {
            if (isAnim && needBgAnim)
                SwitchBG(bgName, BGFit.FitStyle.Stretch, delay);
            else
                SwitchBG(bgName, BGFit.FitStyle.Stretch);
        }

        /// <summary>
        /// Slides the new background in over the old one: the new texture is put on the helper
        /// texture, moved to the right edge at depth 300 and tweened to the centre over durning
        /// seconds.
        /// </summary>
        public void SwitchBG(string bgName, BGFit.FitStyle style, float durning)
        {
            if (string.IsNullOrEmpty(bgName))
            {
                return;
            }

            ResourceHandler.Instance.LoadBg( bgName, (bg) => 
                {
                    curBgName = bgName;
                    // The old texture is greyed and pushed to x -100 and depth 310, behind the
                    // incoming one.
                    MainBG.color = Color.grey;
                    
                    AssistBG.color = Color.white;
                    AssistBG.enabled = true;
                    AssistBG.mainTexture = bg;
                    AssistBG.GetComponent<UITexture>().MakePixelPerfect();

                    var fit = AssistBG.GetComponent<BGFit>();
                    fit.SwitchFitStyle(style);

                    MainBG.transform.localPosition = new Vector3(-100, 0, 310);
                    AssistBG.transform.localPosition = Points.Point_Right + new Vector3(0, 0, 300);
                    // When the tween ends the old texture is emptied and hidden, and the two
                    // fields swap, so the texture that slid in becomes MainBG for the next call.
                    TweenPosition.Begin(AssistBG.gameObject, durning, Points.Point_Zero + new Vector3(0, 0, 300)).onFinished = (x) => 
                    {
                        MainBG.mainTexture = null;
                        MainBG.enabled = false;
                        var temp = mainBg;
                        mainBg = assistBg;
                        assistBg = temp;
                    };
                }
            );
        }

        /// <summary>
        /// Fades the old background out over durning while the new one, already drawn on the helper
        /// texture, moves for durning1 seconds. This variant does not update curBgName.
        /// </summary>
        public void SwitchBG(string bgName, BGFit.FitStyle style, float durning, int aniType, float durning1)
        {
            if (string.IsNullOrEmpty(bgName))
            {
                return;
            }

            ResourceHandler.Instance.LoadBg(bgName, (bg) =>
            {
                AssistBG.enabled = true;
                AssistBG.mainTexture = bg;
                AssistBG.GetComponent<UITexture>().MakePixelPerfect();
                var fit = AssistBG.GetComponent<BGFit>();
                fit.SwitchFitStyle(style);

                Vector3 tmp = AssistBG.transform.localPosition;
                Vector3 tmpScale=AssistBG.transform.localScale;

                // aniType 0 pans the new image from x 30 to x -30 at its current depth; aniType 1
                // starts it 1.2 times larger and shrinks it to its earlier scale; any other value
                // leaves it still.
                if (aniType == 0)
                {
                    AssistBG.transform.localPosition = new Vector3(30, 0, tmp.z);
                    TweenPosition.Begin(AssistBG.gameObject, durning1, new Vector3(-30, 0, tmp.z));
                }
                else if (aniType == 1)
                {
                    AssistBG.transform.localPosition = new Vector3(0, 0, tmp.z);
                    AssistBG.transform.localScale = tmpScale * 1.2f;
                    TweenScale.Begin(AssistBG.gameObject, durning1, tmpScale);
                }
                AssistBG.color = Color.white;
                // Fades only the alpha of the old texture to 0; the helper was just set to white,
                // so it shows fully through.
                TweenColor.Begin(MainBG.gameObject, durning, new Color(1f, 1f, 1f, 0)).onFinished = (x) =>
                {
                    MainBG.mainTexture = null;
                    MainBG.enabled = false;
                    var temp = mainBg;
                    mainBg = assistBg;
                    assistBg = temp;
                    // After the swap the two depths are exchanged as well, so the new front
                    // texture takes the depth the old front had and the layering is the same as
                    // before the switch.
                    Vector3 maintmp=MainBG.transform.localPosition;
                    Vector3 asstmp = AssistBG.transform.localPosition;
                    MainBG.transform.localPosition = new Vector3(maintmp.x, maintmp.y, asstmp.z);
                    AssistBG.transform.localPosition = new Vector3(asstmp.x, asstmp.y, maintmp.z);
                };
            }
            );
        }

        public void SwitchBG(string bgName, float durning, int aniType, float durning1)
        {
            SwitchBG(bgName, BGFit.FitStyle.Stretch, durning, aniType, durning1);
        }

        /// <summary>
        /// The object of whichever texture is currently in front.
        /// </summary>
        public GameObject BGTarget()
        {
            return MainBG.gameObject;
        }

        public void ShowLastPage()
        {
            ShowLastPage((PageCallback)null);
        }

        public void ShowLastPage(PageCallback OnPageCallback)
        {
            ShowLastPage(OnPageCallback, true);
        }

        /// <summary>
        /// Reuses an existing slot, so it skips the page-name replacement and back-button handling
        /// that ShowPage does and goes straight to SwitchPage; with no slot it falls back to
        /// ShowPage.
        /// </summary>
        public void ShowLastPage(PageCallback OnPageCallback, bool isAnim)
        {
            if (PageSlots.ContainsKey(mLastPage))
            {
                PageSlots[mLastPage].callBack = OnPageCallback;
                PageSlots[mLastPage].LifeTimes = LIFE_TIMES;
                PageSlots[mLastPage].isAnim = isAnim;
                this.PageQueue.Enqueue(PageSlots[mLastPage]);
                SwitchPage();
            }
            else
            {
                ShowPage(mLastPage, OnPageCallback, isAnim);
            }
        }
        
        /// <summary>
        /// UIHelper is reset before the switch; ShowPage then turns animation off for MainPage.
        /// </summary>
        public void ShowMainPage()
        {
            Single<UIHelper>.Instance.Reset();
            Instance.ShowPage("MainPage");
        }

        public bool LoadedPage(string pageName)
        {
            if (mPageTable.ContainsKey(pageName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The page being left is stored with UIHelper as a UI_PAGE entry, together with the next
        /// page's parameters, before the switch starts.
        /// </summary>
        public void ShowPageWithUiHelper(string curPage, string nextPage, bool isAnim, BaseUiParams nextParam = null)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, curPage), nextParam);
            ShowPage(nextPage, isAnim);
        }

        public void ShowPageWithUiHelper(string curPage, string nextPage, PageCallback OnPageCallback, BaseUiParams nextParam = null)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, curPage), nextParam);
            ShowPage(nextPage, OnPageCallback);
        }

        public void ShowPage(string pageName)
        {
            ShowPage(pageName, (PageCallback)null);
        }

        public void ShowPage(string pageName, bool isAnim)
        {
            ShowPage(pageName, (PageCallback)null, isAnim);
        }

        public void ShowPage(string pageName, PageCallback OnPageCallback)
        {
			ShowPage(pageName,OnPageCallback,true);
        }
        
        /// <summary>
        /// Every page request ends here; the other ShowPage overloads pass a null callback,
        /// animation on, or both.
        /// </summary>
        public void ShowPage(string pageName, PageCallback OnPageCallback, bool isAnim)
        {
            // Some page names are replaced by settings-dependent prefabs before any lookup, so the
            // tables hold the replaced name; for example, "LoginPage" with QUICK_LOGIN set is
            // stored and loaded as "LoginPage_US". "RechargeViewPage" is always replaced.
            if (pageName.Equals("LoginPage"))
            {
                if (PrefsConfig.Instance.QUICK_LOGIN)
                {
                    pageName = "LoginPage_US";
                }
            }
            else if (pageName.Equals("SettingPage"))
            {
                if (PrefsConfig.Instance.CBT)
                {
                    pageName = "SettingPage_US_CBT";
                }
            }
            else if (pageName.Equals("RechargeViewPage"))
            {
                pageName = "PurchaseViewPage";
            }

            // MainPage never slides in, whatever the caller passed.
            if (pageName.Equals("MainPage"))
            {
                isAnim = false;
            }

            //隐藏或者显示左上角返回按钮
            if(TopTitleController.Instance != null)
                TopTitleController.Instance.ShowBackBtn(!pageName.Equals("MainPage"));
            //清除backCallback
            Single<UIHelper>.Instance.BackCallback = null;

            // Asking for the page already on screen does not switch; only its callback runs
            // against the existing object.
            if (pageName == mCurrentPage && mPageTable.ContainsKey(pageName))
            {
                if (!HotfixManager.Instance.TryDoHotfix(HotfixPoint.ShowPageCallback, pageName, "showpage", OnPageCallback, mPageTable[pageName]))
                {
                    if (OnPageCallback != null)
                        OnPageCallback(mPageTable[pageName]);
                }
            }
            else
            {
                // The slot is reused if present, and its callback, parent, animation flag and life
                // count are overwritten by this request.
                if (!PageSlots.ContainsKey(pageName))
                    PageSlots[pageName] = new PageInfo();
                PageSlots[pageName].pageName = pageName;
                PageSlots[pageName].callBack = OnPageCallback;
                PageSlots[pageName].parent = MainPanel;
                PageSlots[pageName].isAnim = isAnim;
                // The life count is reset before SwitchPage ages every slot, so this page comes
                // out of ClearMemory at 2 and is not destroyed by its own switch.
                PageSlots[pageName].LifeTimes = LIFE_TIMES;
                PageQueue.Enqueue(PageSlots[pageName]);

                SwitchPage();
            }
        }

        /// <summary>
        /// Handles at most one queued request per call; page loads finish in a callback, so the
        /// page may appear after this method returns.
        /// </summary>
        private void SwitchPage()
        {
            if (PageQueue.Count > 0)
            {
                PageInfo pageInfo = PageQueue.Dequeue();
                EventManager.Instance.SendEvent("SwitchPage", pageInfo.pageName);
                // Clear and ClearMemory run before the new page is looked up, so non-global
                // controls are hidden and old pages may be destroyed first.
                Clear();
                ClearMemory();

                if (mPageTable.ContainsKey(pageInfo.pageName))
                {
                    if (mPageTable.ContainsKey(mCurrentPage))
                    {

                        // Without animation the old page is hidden through a timer. The lambda
                        // reads mCurrentPage and mLastPage when it runs, not when it is scheduled;
                        // if it runs after Switch below, mLastPage names the page being left. A
                        // destroyed entry is dropped from the table instead.
                        if (!pageInfo.isAnim)
                        {
                            Single<TimerMgr>.Instance.Wait(0, ()=>{

                                if ((!mCurrentPage.Equals(mLastPage))
                                    &&mPageTable.ContainsKey(mLastPage))
                                {
                                    if (mPageTable[mLastPage] != null)
                                        mPageTable[mLastPage].SetActive(false);
                                    else
                                        mPageTable.Remove(mLastPage);
                                }
                            });
                        }
                        else
                        {
                            // With animation the old page is hidden at once, because the new one
                            // slides in over the view.
                            mPageTable[mCurrentPage].SetActive(false);
                        }
                    }

                    // The Page component receives the flag so that page code can tell whether it
                    // is sliding in.
                    Page page = mPageTable[pageInfo.pageName].GetComponent<Page>();
                    if (page != null)
                    {
                        page.isAnim = pageInfo.isAnim;
                    }

                    mPageTable[pageInfo.pageName].SetActive(true);
                    if (pageInfo.isAnim)
                    {
                        mPageTable[pageInfo.pageName].transform.localPosition = Points.Point_Right;
                    }
                    else
                    {
                        mPageTable[pageInfo.pageName].transform.localPosition = Points.Point_Zero;
                    }
                    this.Switch(pageInfo);
                }
                else
                {
                    // Unloaded pages come from Prefabs/GamePages/ under the page name; everything
                    // below runs in the load callback.
                    ResourceHandler.Instance.LoadRes("Prefabs/GamePages/" + pageInfo.pageName, (prefab) =>
                    {
                        if (mPageTable.ContainsKey(mCurrentPage))
                        {
                            if (mPageTable[mCurrentPage] != null)
                                mPageTable[mCurrentPage].SetActive(false);
                            else
                                mPageTable.Remove(mCurrentPage);
                        }

                        Page page = ((GameObject)prefab).GetComponent<Page>();

                        // A page loaded for the first time slides only if the switch style allows
                        // it; for example, a request with isAnim true and needInitAnim false shows
                        // at the centre without a tween.
                        pageInfo.isAnim = needInitAnim && pageInfo.isAnim;
                        
                        if (page != null)
                        {    
                            page.isAnim = pageInfo.isAnim;
                        }
						GameObject obj;
                        // Another request may have created this page while the prefab was loading;
                        // in that case the existing object is reused and no second one is created.
                        if (mPageTable.ContainsKey(pageInfo.pageName) && mPageTable[pageInfo.pageName] != null)
                        {
                            obj = mPageTable[pageInfo.pageName];
                            obj.SetActive(true);
                            obj.transform.localPosition = pageInfo.isAnim ? Points.Point_Right : Points.Point_Zero;
                        }
                        else if (pageInfo.isAnim)
                        {
    						obj = ResourceHandler.Instance.Instantiate(prefab, pageInfo.parent, Points.Point_Right);
                        }
                        else
                        {
                            obj = ResourceHandler.Instance.Instantiate(prefab, pageInfo.parent, Points.Point_Zero);
                        }
                        // Stores the object before Switch, because Switch and the callbacks look
                        // the page up by name.
                        mPageTable[pageInfo.pageName] = obj;
                        this.Switch(pageInfo);
                    }
                    );
                }
            }
        }

        /// <summary>
        /// Makes the page current, runs its callback through the hotfix hook and then starts the
        /// page, at once or after the slide-in.
        /// </summary>
        private void Switch(PageInfo pageInfo)
        {
            // The previous current page becomes the last page, which ShowLastPage and the deferred
            // hide in SwitchPage read.
            mLastPage = mCurrentPage;
            mCurrentPage = pageInfo.pageName;
            
            // When there is no callback, the hook is still offered the page with a null callback,
            // so it can act on it.
            if (pageInfo.callBack != null && mPageTable.ContainsKey(mCurrentPage))
            {
                if (!HotfixManager.Instance.TryDoHotfix(HotfixPoint.ShowPageCallback, mCurrentPage, "showpage", pageInfo.callBack, mPageTable[mCurrentPage]))
                {
                    pageInfo.callBack(mPageTable[mCurrentPage]);
                }
            }
            else
            {
                //do not clear callback to let hotfix happen
                HotfixManager.Instance.TryDoHotfix(HotfixPoint.ShowPageCallback, mCurrentPage, "showpage", pageInfo.callBack, mPageTable[mCurrentPage]);
            }


            // The slide plays a short sound if a sound manager exists, then moves the page from
            // the right edge to the centre over delay seconds.
            if (pageInfo.isAnim)
            {
                if (SoundMgr.get_single() != null)
                {
                    SoundMgr.get_single().play_se(SeType.PASS_BALL, 0.15f);
                }

                GameObject page = mPageTable[mCurrentPage];
                page.transform.localPosition = Points.Point_Right;
                // PageStart waits for the tween to end; the page may have been destroyed in the
                // meantime, so both the table key and the object are checked first.
                TweenPosition.Begin(page, delay, Points.Point_Zero).onFinished = (x) =>
                {
                    if (mPageTable.ContainsKey(pageInfo.pageName))
                    {
                        if (mPageTable[pageInfo.pageName] != null)
                        {
                            Page p = mPageTable[pageInfo.pageName].GetComponent<Page>();
                            if (!HotfixManager.Instance.TryDoHotfix(HotfixPoint.PageStart, pageInfo.pageName, "pagestart", null, p))
                            {
                                if (p != null)
                                {
                                    p.PageStart();
                                }
                            }
                        }
                    }
                };
            }
            else
            {
                // Without animation the page starts at once, again only if the hook returns false.
                if (mPageTable[mCurrentPage].GetComponent<Page>() != null)
                {
                    if (!HotfixManager.Instance.TryDoHotfix(HotfixPoint.PageStart, mCurrentPage, "pagestart", null, mPageTable[mCurrentPage].GetComponent<Page>()))
                    {
                        mPageTable[mCurrentPage].GetComponent<Page>().PageStart();
                    }
                }
            }
        }

        /// <summary>
        /// Ages every page and control by one switch. An entry whose count is already negative has
        /// been destroyed and is skipped.
        /// </summary>
        private void ClearMemory()
        {
            SpriteHandler.Instance.RefreshLifeTimes();
            TextureHandler.Instance.RefreshLifeTimes();
            ResourceHandler.Instance.RefreshLifeTimes();

            foreach (string control in this.ControlSlots.Keys)
            {
                if (ControlSlots[control].LifeTimes >= 0)
                {
                    ControlInfo cInfo = this.ControlSlots[control];
                    // The counter is lowered on the stored object, since the slots hold reference
                    // types. For example, a count of 3 after three switches with no show becomes
                    // 0, and the fourth makes it -1, which destroys the control.
                    if ((--cInfo.LifeTimes) < 0)
                    {
                        // A global control is never destroyed here; its count just stays at -1
                        // until it is shown again.
                        if (ControlSlots[control].global == false)
                        {
                            DestroyControl(control);
                        }
                    }
                }
            }
            // Pages age the same way, but every page, global or not, is destroyed when its count
            // passes below zero, and unused assets are unloaded each time.
            foreach (string page in this.PageSlots.Keys)
            {
                if (PageSlots[page].LifeTimes >= 0)
                {
                    PageInfo pInfo = this.PageSlots[page];
                    if ((--pInfo.LifeTimes) < 0)
                    {
                        this.DestroyPage(page);
                        Resources.UnloadUnusedAssets();
                    }
                }
            }
        }

        /// <summary>
        /// Only deactivates the page; it stays cached and keeps its life count.
        /// </summary>
        public void HidePage(string pageName)
        {
			if( mPageTable.ContainsKey(pageName) && mPageTable[pageName] != null)
			mPageTable[pageName].SetActive(false);
        }

        /// <summary>
        /// Uses the same name replacement as ShowPage, except for RechargeViewPage, so a caller can
        /// pass the name it asked to show.
        /// </summary>
        public void DestroyPage(string pageName)
        {
            if (pageName.Equals("LoginPage"))
            {
                if (PrefsConfig.Instance.QUICK_LOGIN)
                {
                    pageName = "LoginPage_US";
                }
            }
            else if (pageName.Equals("SettingPage"))
            {
                if (PrefsConfig.Instance.CBT)
                {
                    pageName = "SettingPage_US_CBT";
                }
            }

            if (mPageTable.ContainsKey(pageName))
            {
                // -1 marks the slot as destroyed so ClearMemory skips it until the page is shown
                // again.
                PageSlots[pageName].LifeTimes = -1;
                if (mPageTable[pageName] != null)
                {
                    mPageTable[pageName].SetActive(false);
                    UnityEngine.Object.Destroy(mPageTable[pageName]);
                    mPageTable[pageName] = null;
                }
                mPageTable.Remove(pageName);
            }
        }

        /// <summary>
        /// A confirm-only dialog with an empty title, which ShowDialog replaces with the localized
        /// default title.
        /// </summary>
        public void ShowPopView(string msg)
        {
            ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, msg);
        }

        public void ShowGuideControl(string title, string msg)
        {
            ShowDialog(DialogStyle.DS_ConfirmOnly, title, msg);
        }

        /// <summary>
        /// The id overloads fetch title or content text from NLocalizer, then queue the dialog not
        /// as single and with animation on.
        /// </summary>
        public void ShowDialog(DialogStyle style, int titleID, int contentID, bool isHelp = false)
        {
            ShowDialog(style, NLocalizer.get_single().get_element(titleID).get_info(), NLocalizer.get_single().get_element(contentID).get_info(), (DialogCallback)null, false, true, null, isHelp);
        }

        public void ShowDialog(DialogStyle style, int titleID, string content, bool isHelp = false)
        {
            ShowDialog(style, NLocalizer.get_single().get_element(titleID).get_info(), content, (DialogCallback)null, false, true, null, isHelp);
        }

        public void ShowDialog(DialogStyle style, string title, int contentID, bool isHelp = false)
        {
            ShowDialog(style, title, NLocalizer.get_single().get_element(contentID).get_info(), (DialogCallback)null, false, true, null, isHelp);
        }

        public void ShowDialog(DialogStyle style, int titleID, int contentID, DialogCallback callback, bool isHelp = false)
        {
            ShowDialog(style, NLocalizer.get_single().get_element(titleID).get_info(), NLocalizer.get_single().get_element(contentID).get_info(), callback, false, true, null, isHelp);
        }

        public void ShowDialog(DialogStyle style, int titleID, string content, DialogCallback callback, bool isHelp = false)
        {
            ShowDialog(style, NLocalizer.get_single().get_element(titleID).get_info(), content, callback, false, true, null, isHelp);
        }

        public void ShowDialog(DialogStyle style, string title, int contentID, DialogCallback callback, bool isHelp = false)
        {
            ShowDialog(style, title, NLocalizer.get_single().get_element(contentID).get_info(), callback, false, true, null, isHelp);
        }

        public void ShowDialog(DialogStyle style, string title, string content)
        {
			ShowDialog(style, title, content, true);
        }

		/// <summary>
		/// An empty title is replaced by a localized default looked up by a fixed id.
		/// </summary>
		public void ShowDialog(DialogStyle style, string title, string content,bool isAnim)
		{
			if (string.IsNullOrEmpty(title))
			{
				title = NLocalizer.get_single().get_info(16001);
			}
			ShowDialog(style, title, content, (DialogCallback)null, false, isAnim, null, false);
		}
		
		/// <summary>
		/// Unlike the other overloads, this one queues the dialog without animation.
		/// </summary>
		public void ShowDialog(DialogStyle style, string title, string content, DialogCallback callback)
		{
		    ShowDialog(style, title, content, (DialogCallback)callback, false, false, null, false);
		}
		
		public void ShowDialog(DialogStyle style, string title, string content, DialogCallback callback, bool single)
		{
		    ShowDialog(style, title, content, callback, single, true, null, false);
		}

        /// <summary>
        /// Every dialog request ends here; the dialog is built at once only if the queue was empty,
        /// otherwise it waits for DestroyDialog to reach it.
        /// </summary>
        public void ShowDialog(DialogStyle style, string title, string content, DialogCallback callback, bool single, bool isAnim, int[] intParams = null, bool isHelp = false)
        {
            // With single set, the request is dropped whenever any dialog is shown or waiting.
            if (single && DialogQueue.Count >= 1)
            {
                return;
            }
            if (string.IsNullOrEmpty(title))
            {
                title = NLocalizer.get_single().get_info(16001);
            }

            DialogInfo temp = new DialogInfo();
            temp.mStyle = style;
            temp.mTitle = title;
            temp.mContent = content;
            temp.mCallback = callback;
            temp.isAnim = isAnim;
            temp.intParams = intParams;
            DialogQueue.Enqueue(temp);
            // A count of 1 means nothing else was on screen; isHelp takes effect only then,
            // because later dialogs are shown through DestroyDialog with isHelp false.
            if (DialogQueue.Count == 1)
            {
                ShowNextDialog(isHelp);
            }
        }

        /// <summary>
        /// Builds the head of the queue without removing it; it stays at the head until
        /// DestroyDialog takes it off.
        /// </summary>
        private void ShowNextDialog(bool isHelp = false)
        {
            if (DialogQueue.Count == 0)
            {
                return;
            }
            DialogInfo info = DialogQueue.Peek();
            
            // The help variant loads a different prefab and always shows without animation.
            if (isHelp)
            {
                ResourceHandler.Instance.LoadRes("Prefabs/CommonUI/HelpDialog", delegate(UnityEngine.Object prefab)
                {
                    GameObject go = ResourceHandler.Instance.Instantiate(prefab, MainPanel);
                    go.GetComponent<DialogController>().Show(info.mStyle, info.mTitle, info.mContent, info.mCallback, false, info.intParams);
                });
            }
            else
            {
                ResourceHandler.Instance.LoadRes("Prefabs/CommonUI/Dialog", delegate(UnityEngine.Object prefab)
                {
                    GameObject go = ResourceHandler.Instance.Instantiate(prefab, MainPanel);
                    go.GetComponent<DialogController>().Show(info.mStyle, info.mTitle, info.mContent, info.mCallback, info.isAnim, info.intParams);
                }
                );
            }
        }

        /// <summary>
        /// Called when a dialog closes: takes the head off the queue, destroys the object and shows
        /// the next one.
        /// </summary>
        public void DestroyDialog(GameObject dialog)
        {
            // The queue may already be empty, for example after a page switch emptied it while a
            // dialog was still open.
            if (DialogQueue.Count >= 1)
            {
                DialogQueue.Dequeue();
            }
            UnityEngine.Object.Destroy(dialog);
            ShowNextDialog(false);
        }

        public bool LoadedControl(string controlName)
        {
            if (mControlTable.ContainsKey(controlName))
            {
                return true;
            }
            return false;
        }

        public GameObject GetControl(string controlName)
        {
            if (LoadedControl(controlName))
            {
                return mControlTable[controlName];
            }
            else
            {
                return null;
            }
        }

        public void ShowControl(string controlName)
        {
            ShowControl(controlName, (ControlCallback)null);
        }

        public void ShowControl(string controlName, ControlCallback controlCallback)
        {
            ShowControl(controlName, controlCallback, MainPanel, false);
        }

        public void ShowControl(string controlName, bool global)
        {
            ShowControl(controlName, (ControlCallback)null, global);
        }

        public void ShowControl(string controlName, ControlCallback controlCallback, bool global)
        {
            ShowControl(controlName, controlCallback, MainPanel, global);
        }

        /// <summary>
        /// Shows a control under the given parent, loading it from Prefabs/CustomUI/ on first use,
        /// and resets its life count and global flag on every show.
        /// </summary>
        private void ShowControl(string controlName, ControlCallback controlCallback, Transform parent, bool global)
        {   
            // Requests for MenuBarControl are ignored here and in HideControl.
            if( string.Equals( controlName,"MenuBarControl") )
            {
                return;
            }

            // TopTitleControl is always global, so page switches never hide or destroy it.
            if (string.Equals(controlName, "TopTitleControl"))
            {
                global = true;
            }
            
            // The mask is updated before the control is ready, even when it still has to load.
            HandleBgMask(controlName, true);
            if (!ControlSlots.ContainsKey(controlName))
            {
                ControlSlots[controlName] = new ControlInfo();
            }
            ControlSlots[controlName].global = global;
            ControlSlots[controlName].LifeTimes = LIFE_TIMES;

            // A cached control is reactivated and given the callback at once.
            if (mControlTable.ContainsKey(controlName))
            {
                mControlTable[controlName].SetActive(true);
                if (!HotfixManager.Instance.TryDoHotfix(HotfixPoint.ShowControlCallback, controlName, "showcontrol", controlCallback, mControlTable[controlName]))
                {
                    if (controlCallback != null)
                        controlCallback(mControlTable[controlName]);
                }
            }
            else
            {
                ResourceHandler.Instance.LoadRes("Prefabs/CustomUI/" + controlName, delegate(UnityEngine.Object prefab)
                {
                    GameObject tmp = ResourceHandler.Instance.Instantiate(prefab, parent);

                    // RegisterControl keeps an existing entry, so only the first object loaded
                    // under a name is tracked.
                    RegisterControl(controlName, tmp);

                    if (!HotfixManager.Instance.TryDoHotfix(HotfixPoint.ShowControlCallback, controlName, "showcontrol", controlCallback, tmp))
                    {
                        if (controlCallback != null)
                            controlCallback(tmp);
                    }
                }
                );
            }
        }

        //黑色遮罩  
        //  controlName control的名称
        //  isShow 是显示还是隐藏
        private void HandleBgMask(string controlName, bool isShow)
        {
            //值-212是经验值，用来填补空隙的
            if (string.Equals(controlName, "ProfileControl"))
            {
                // Only the names listed here touch the mask; any other control leaves it as it is.
                BlackBgMasker.get_single().AddMaskCount(controlName, isShow, -212f);
            }
            else if (string.Equals(controlName, "BenefitsPage"))
            {
                BlackBgMasker.get_single().AddMaskCount(controlName, isShow, -400);
            }
            else if (string.Equals(controlName, "SettingControl"))
            {
                BlackBgMasker.get_single().AddMaskCount(controlName, isShow, -212f);
            }
            else if (string.Equals(controlName, "CardAttrChangeControl"))
            {
                BlackBgMasker.get_single().AddMaskCount(controlName, isShow, -212f);
            }
            else if (string.Equals(controlName, "VipPage"))
            {
                BlackBgMasker.get_single().AddMaskCount(controlName, isShow, -212f);
            }
            else if (string.Equals(controlName, "LevelUpControl"))
            {
                BlackBgMasker.get_single().AddMaskCount(controlName, isShow, -445f);
            }
        }

        /// <summary>
        /// Deactivates the control and updates the mask; the control stays cached, and the mask is
        /// updated even if the control was never loaded.
        /// </summary>
        public void HideControl(string controlName)
        {
            if (string.Equals(controlName, "MenuBarControl"))
            {
                return;
            }

            HandleBgMask(controlName, false);
            if (mControlTable.ContainsKey(controlName))
            {
                mControlTable[controlName].SetActive(false);
            }
        }

        public void DestroyControl(string controlName)
        {
            UnRegisterControl(controlName);
        }

        private void RegisterControl(string controlName, GameObject control)
        {
            if (mControlTable.ContainsKey(controlName))
            {
                return;
            }

			mControlTable.Add(controlName, control);
        }

        /// <summary>
        /// Destroys the control and removes it from the table, but keeps its slot with LifeTimes -1
        /// so the global flag survives.
        /// </summary>
        private void UnRegisterControl(string controlName)
        {
            if (mControlTable.ContainsKey(controlName))
            {
                // Every control in the table got a slot in ShowControl before loading, so this
                // lookup finds one.
                ControlSlots[controlName].LifeTimes = -1;
                if (mControlTable[controlName] != null)
                {
                    UnityEngine.Object.Destroy(mControlTable[controlName]);
                    mControlTable[controlName] = null;
                }
                mControlTable.Remove(controlName);
            }
        }

        /// <summary>
        /// Empties only the queue; a dialog object already created stays until DestroyDialog runs.
        /// </summary>
        public void ClearDialogs()
        {
            DialogQueue.Clear();
        }

        /// <summary>
        /// Drops every dialog request, hides global controls or destroys them when resetGlobal is
        /// set, destroys all other controls and destroys every page. The current and last page
        /// names are kept.
        /// </summary>
        public void Reset(bool resetGlobal = false)
        {
            DialogQueue.Clear();
            // Destroying removes entries from mControlTable, not from ControlSlots, so this loop
            // can go on over the slot keys.
            foreach (string control in ControlSlots.Keys)
            {
                if (ControlSlots[control].global == true)
                {
                    if (resetGlobal)
                        DestroyControl(control);
                    else
                        HideControl(control);
                }
                else
                {
                    DestroyControl(control);
                }
            }

            // DestroyPage only changes the slot's counter and mPageTable, so PageSlots itself is
            // not modified during this loop.
            foreach (string page in PageSlots.Keys)
            {
                DestroyPage(page);
            }
        }
    }
}
