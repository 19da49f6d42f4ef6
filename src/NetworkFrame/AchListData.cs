using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Achievement row: id, class c, group mid, name t, text d, target p, reward, icon; typeID and
    /// targetID the page it leads to; google the platform achievement, progress in percent.
    /// </summary>
    public class AchListData
    {
        public int id;
        public int c;
        public int mid;
        public string t;
        public string d;
        public int p;
        public int icon;
        public int typeID;
        public int targetID;
        public string google;
        public int progress;
        public List<ItemSet> reward;
    }
}
