using System.Collections.Generic;

namespace NetworkFrame
{
    public class NewsInfoResult : NetMsg
    {
        public List<NewsData> data;

        /// <summary>
        /// Called once the reply arrives; a reply without news gets an empty list, so the
        /// callers can count and index it.
        /// </summary>
        public void Init()
        {
            if (data == null)
            {
                data = new List<NewsData>();
            }
        }
    }

    public class AnnouncementDataList : NetMsg
    {
        public List<AnnouncementData> data;
    }
}
