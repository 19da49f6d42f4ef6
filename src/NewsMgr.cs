/*
 * Caches the news list for the current user as a singleton. SendNewsListRequest sends a request
 * carrying the user id and type "1" and stores an optional callback. On a response,
 * GetNewsCallBack stores the result, initialises it and only then invokes the callback. The query
 * methods filter the cached entries by show-page type and by their time window, returning null or
 * an empty list until a response has arrived. Reset clears the cache and the callback.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;
using GameCore;
//功能：  资讯Mgr
public class NewsMgr : Single<NewsMgr>
{
    private NewsInfoCallback mNewsInfoCb;
    private NewsInfoResult mNewsInfoResult;
    public NewsInfoResult NewsInfoList { get { return mNewsInfoResult; } set { mNewsInfoResult = value; }  }

    public void Reset()
    {
        mNewsInfoCb = null;
        NewsInfoList = null;
    }

    public void SendNewsListRequest(NewsInfoCallback cb = null)
    {
        // Each call overwrites the stored callback, so only the most recently passed one is
        // invoked when a response arrives.
        mNewsInfoCb = cb;
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("type", "1");
        NetworkHandler.Instance.Request(14310u,
            arg, GetNewsCallBack, ErrorMessageCallBack);
    }

    private void GetNewsCallBack(uint msgId, object msg)
    {
        NewsInfoList = msg as NewsInfoResult;
        // Init runs before the callback, so listeners see prepared data.
        NewsInfoList.Init();
        if (mNewsInfoCb != null)
        {
            mNewsInfoCb();
        }
    }

    private void ErrorMessageCallBack(uint msgId, object msg)
    {
    }

   /// <summary>
   /// Returns the first entry in list order that matches the type and is within its time window.
   /// </summary>
   public NewsData GetNextNewsData(NewsShowPageType type)
    {
        if (mNewsInfoResult == null)
            return null;
        for (int i = 0; i < mNewsInfoResult.data.Count; i++)
        {
            if (mNewsInfoResult.data[i].sht == (int)type && !IsNewsOutOfDate(mNewsInfoResult.data[i]))
            {
                return mNewsInfoResult.data[i];
            }
        }
        return null;
    }

   public List<NewsData> GetNewsDataList(NewsShowPageType type)
   {
       List<NewsData> _newslist = new List<NewsData>();

       if (mNewsInfoResult == null)
           return _newslist;

       for (int i = 0; i < mNewsInfoResult.data.Count; i++)
       {
           if (mNewsInfoResult.data[i].sht == (int)type && !IsNewsOutOfDate(mNewsInfoResult.data[i]))
           {
               _newslist.Add(mNewsInfoResult.data[i]);
           }
       }

       return _newslist;
   }

   /// <summary>
   /// Removes only the first entry with that id and reports whether one was found.
   /// </summary>
   public bool RemoveNewsData(int _id)
   {
       if (mNewsInfoResult == null)
           return false;

       for (int i = 0; i < mNewsInfoResult.data.Count; i++)
       {
           if (mNewsInfoResult.data[i].id == _id)
           {
               mNewsInfoResult.data.RemoveAt(i);
               return true;
           }

       }

       return false;
   }

   /// <summary>
   /// An entry is out of date when its start lies in the future or its end lies in the past. A zero
   /// st or et means there is no bound on that side.
   /// </summary>
   public bool IsNewsOutOfDate(NewsData _data)
   {
       if (_data.st != 0)
       {
           System.DateTime _st = Utility.ConvertFromUnixTimestamp(_data.st);

           System.TimeSpan _sp = new System.TimeSpan(System.DateTime.Now.Ticks - _st.Ticks);
           if (_sp.Ticks < 0)
           {
               return true;
           }
       }

       if (_data.et != 0)
       {
           System.DateTime _et = Utility.ConvertFromUnixTimestamp(_data.et);

           System.TimeSpan _sp = new System.TimeSpan(System.DateTime.Now.Ticks - _et.Ticks);

           if (_sp.Ticks > 0)
           {
               return true;
           }
       }

       return false;
   }

   /// <summary>
   /// Checks only the event end time eet. Zero means the event never expires.
   /// </summary>
   public bool IsEventOutOfDate(NewsData _data)
   {
       if (_data.eet != 0)
       {
           System.DateTime _et = Utility.ConvertFromUnixTimestamp(_data.eet);

           System.TimeSpan _sp = new System.TimeSpan(System.DateTime.Now.Ticks - _et.Ticks);

           if (_sp.Ticks > 0)
           {
               return true;
           }
       }
       return false;
   }
}
