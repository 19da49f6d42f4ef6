/*
 * Tracks which named resources need downloading by comparing a remote check list with a locally
 * saved one. CheckNow clears all three tables and reads the local file into localCheckList
 * synchronously. It then loads the asset named CheckList through the AssetHandler, parses it into
 * newCheckList, and fills loadingList with every entry that is missing locally or has a different
 * number, before calling the caller's callback. Both lists use one line per entry: a key, a tab,
 * then an integer. SaveCheckList writes whatever localCheckList holds back to the same file.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class ResourceChecker
{
    static ResourceChecker checker;
    public static ResourceChecker Instance
    {
        get
        {
            if (checker == null)
            {
                checker = new ResourceChecker();
            }
            return checker;
        }
    }
	
	/// <summary>
	/// Counts SaveCheckList(int) calls since the last write.
	/// </summary>
	int t = 0;

    public Dictionary<string, int> localCheckList = new Dictionary<string, int>();
    Dictionary<string, int> newCheckList = new Dictionary<string, int>();
    Dictionary<string, int> loadingList = new Dictionary<string, int>();

	/// <summary>
	/// Used both as the asset name for the remote list and as the stem of the local file name.
	/// </summary>
	string name = "CheckList";

    public bool needUpdate(string name)
    {
        // Example: new {a:3} with local {a:2} gives true, and with local {a:3} gives false. A name
        // present only in the local list gives false.
        return newCheckList.ContainsKey(name) && (!localCheckList.ContainsKey(name) || !(newCheckList[name] == localCheckList[name]));
    }

    public Dictionary<string, int> LoadingList
    {
        get
        {
            return Instance.loadingList;
        }
    }

    public Dictionary<string, int> NewCheckList
    {
        get
        {
            return newCheckList;
        }
    }

    public void CheckNow(FinishCallbck callback)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>:CheckNow");
        // Clearing matters most for loadingList: a second check without it would make
        // loadingList.Add throw ArgumentException on a key added by the first check.
        localCheckList.Clear();
        newCheckList.Clear();
        loadingList.Clear();
        // The local list is read synchronously, so it is complete before the asynchronous callback
        // below compares against it.
        LoadLocalCheckList();
        LoadNewCheckList(delegate()
        {
            foreach (KeyValuePair<string, int> pair in newCheckList)
            {
                if (!localCheckList.ContainsKey(pair.Key) || pair.Value != localCheckList[pair.Key])
                {
                    loadingList.Add(pair.Key, pair.Value);
                }
            }
            // Also reached when the asset string was null; newCheckList and loadingList are then
            // empty.
            callback();
        });
    }

    public delegate void FinishCallbck();

    private void LoadNewCheckList(FinishCallbck callback)
    {
        ResourceLoad.AssetHandler.Instance.LoadAsset(name, delegate(string s)
        {
            if (s != null)
            {
                string[] lines = s.Split('\n');
                foreach(string line in lines)
                {
                    // Empty lines, such as one left by a trailing newline, are skipped. Any other
                    // line needs a tab and an integer, or the indexing or int.Parse below throws.
                    // With a repeated key, the later line wins.
                    if (!string.IsNullOrEmpty(line))
                    {
                        string[] ss = line.Split('\t');
                        newCheckList[ss[0]] = int.Parse(ss[1]);
                    }else
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>new check list is invalid:" + line);
                    }
                }
            }
            // Runs whether or not any text arrived, so CheckNow always continues.
            callback();
        });
    }

    public void SaveCheckList(int limit)
    {
		t++;
		// Example with limit 5: calls one to four only count, and the fifth writes the file and
		// resets. A limit of 1 or less writes on every call.
		if (t >= limit)
		{
			SaveCheckList();
			t = 0;
		}
    }
    
	public void SaveCheckList()
    {
        Debug.Log(">>>>>>>>>>>>>>Save check list");

		string strSavePath = GameCore.Config.FilePath + name + ".txt";
		string strFile = Path.GetFileName(strSavePath);
        // Drops the file name and one separator character, e.g. ".../data/CheckList.txt" becomes
        // ".../data".
        string strDirectory = strSavePath.Remove(strSavePath.Length - strFile.Length - 1);
        
        if (!Directory.Exists(strDirectory))
        {
            Directory.CreateDirectory(strDirectory);
        }

        // Joins the entries with '\n' and adds no trailing newline, in the key-tab-value format
        // LoadLocalCheckList reads.
        string cl = string.Empty;
        int index = 0;
        foreach (KeyValuePair<string, int> pair in localCheckList)
        {
            if (index > 0)
                cl += "\n";
            cl += pair.Key;
            cl += '\t';
            cl += pair.Value.ToString();
            index++;
        }
        Debug.Log(">>>>>>>>>>>>>>Save check list count:" + localCheckList.Count);
        
        byte[] data = Encoding.UTF8.GetBytes(cl);
        // File.Create truncates any existing file, so the whole list is replaced.
        using (FileStream fsSave = File.Create(strSavePath))
        {
            fsSave.Write(data, 0, data.Length);
            fsSave.Close();
            fsSave.Dispose();
        }
    }

    private void LoadLocalCheckList()
    {
		string path = GameCore.Config.FilePath + name + ".txt";
        Debug.Log(">>>>>>>>>>>>>>load local check list:" + path);

        // With no file, localCheckList stays empty, so every remote entry ends up in loadingList.
        if (File.Exists(path))
        {
            using (FileStream fsSave = File.OpenRead(path))
            {
                StreamReader sr = new StreamReader(fsSave, Encoding.UTF8);
                string line = null;
				localCheckList.Clear();
				// There is no empty-line check here, so every line must hold a key, a tab and an
				// integer.
				while ((line = sr.ReadLine()) != null)
                {
                    string[] ss = line.Split('\t');
                    localCheckList[ss[0]] = int.Parse(ss[1]);
                }
                fsSave.Close();
                fsSave.Dispose();
            }
        }
    }
}
