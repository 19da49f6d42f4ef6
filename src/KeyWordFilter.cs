/*
 * Provides two checks on text: a regex test for characters outside a permitted set, and a
 * blocked-word filter stored as a tree of CharNode objects, one character per level. The tree is
 * filled from NewStaticData.Instance.KeyWordList on the first read of Dict, so that data must be
 * loaded before the first Find or Replace. Both methods walk every input position and hand
 * matching to the CharNode for that character, which follows the next characters down the tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameCore;

/// <summary>
/// 特殊标点过滤器
/// </summary>
public static class SpecialPuncFilter
{
    private static System.Text.RegularExpressions.Regex regex;
    private static System.Text.RegularExpressions.Regex Regex
    {
        get
        {
            if (regex == null)
            {
                // Matches any single character that is not a dot, a space, an ASCII letter, a
                // digit or a CJK ideograph from U+4E00 to U+9FA5.
                string expression = "[^. a-zA-Z0-9\\u4e00-\\u9fa5]";
                regex = new System.Text.RegularExpressions.Regex(expression, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            return regex;
        }
    }
    /// <summary>
    /// True if the text holds at least one character outside that set; for example, "ab!" matches
    /// on the exclamation mark.
    /// </summary>
    public static bool Find(string strOutput)
    {
        return Regex.IsMatch(strOutput);
    }
}

/// <summary>
/// 屏蔽词过滤器
/// </summary>
public static class KeyWordFilter
{
    private static Dictionary<char, CharNode> dict;
    private static Dictionary<char, CharNode> Dict
    {
        get
        {
            if (dict == null)
            {
                dict = new Dictionary<char, CharNode>();
                Add(NewStaticData.Instance.KeyWordList.buffer as IList<string>);
            }
            return dict;
        }

    }

    /// <summary>
    /// 查找是否含有关键字
    /// </summary>
    /// <param name="origionString">原始字符串</param>
    /// <returns>true包含</returns>
    public static bool Find(string origionString)
    {
        // Matching runs on the lowercased input, so a stored word with an uppercase letter can
        // never match here; an empty input returns false without reading the tree.
        int No = origionString.Length;
        int i = 0;
        string intputString = origionString.ToLower();
        // 读到字符串结束
        while (i < No)
        {
            char c = intputString[i];
            if (Dict.ContainsKey(c))
            {
                // Returns at the first position where any word starts, so the result says only
                // whether a word is present, not which one.
                if (Dict[c].Find(intputString, i))
                {
                    return true;
                }
            }
            i++;
        }
        return false;
    }

    /// <summary>
    /// 替换关键字
    /// </summary>
    public static bool Replace(StringBuilder replaceString, string intpuntstring, char replaceChar)
    {
        // No lowercasing is done here, so matching is case-sensitive, and replaceString must hold
        // the same text so indexes line up. With the words "ab" and "abc", the input "abcd"
        // reaches the ended 'b' node from position 0: CharNode.Replace masks index 1 and this loop
        // masks index 0, giving "**cd" for '*'. The shortest word wins, so 'c' stays.
        int No = intpuntstring.Length;
        int i = 0;
        char c;
        bool isReplace = false;
        // 读到字符串结束
        while (i < No)
        {
            c = intpuntstring[i];
            if (Dict.ContainsKey(c))
            {
                if (Dict[c].Replace(replaceString, intpuntstring, i, replaceChar))
                {
                    // Position i is the word's first character; CharNode.Replace covers only the
                    // characters after it.
                    replaceString[i] = replaceChar;
                    isReplace = true;
                }
            }
            i++;
        }		
        if (!isReplace)
        {
            return false;	
        }
        return true;
    }

    private static void Add(IList<string> ict)
    {
        foreach (string str in ict)
        {
            Add(str);
        }
    }

    private static void Add(string oldStr)
    {
        if(string.IsNullOrEmpty(oldStr))
        {
            return;
        }
        char symbol = oldStr[0];
        // A one-character word that shares its first character with a longer word replaces the
        // existing node with an ended node, since an ended node matches before its children.
        if (dict.ContainsKey(symbol))
        {
            if (oldStr.Length == 1)
            {
                dict[symbol] = new CharNode(true);
                return;
            }
            oldStr = oldStr.Substring(1, oldStr.Length - 1);
            dict[symbol].Add(oldStr);
        }
        else if (oldStr.Length == 1)
        {
            CharNode charNode = new CharNode(true);
            dict.Add(symbol, charNode);
        }
        else
        {
            CharNode charNode = new CharNode(false);
            // 保存首字
            dict.Add(symbol, charNode);
            // 保存剩下的
            oldStr = oldStr.Substring(1, oldStr.Length - 1);
            charNode.Add(oldStr);
        }
    }
}

/// <summary>
/// Char树对象
/// </summary>
public class CharNode
{
    private Dictionary<char, CharNode> dict;
    /// <summary>
    /// True when the path to this node spells a whole word; matching stops here without looking
    /// further.
    /// </summary>
    private bool isEnded;

    private Dictionary<char, CharNode> Dict
    {
        get
        {
            if (dict == null)
            {
                dict = new Dictionary<char, CharNode>();
            }
            return dict;
        }
    }

    public CharNode(bool ended)
    {
        this.isEnded = ended;          
    }

    /// <summary>
    /// i is this node's own position. The method looks up input[i+1] among the children and
    /// recurses, so it succeeds at the first ended node on the path and fails at the end of the
    /// input or on a missing child.
    /// </summary>
    public bool Find(string intpuntstring, int i)
    {
        if (isEnded)
        {
            return true;
        }
        // 读取下一个字符
        int b = i + 1;
        if (b >= intpuntstring.Length)
        {
            return false;
        }
        char c = intpuntstring[b];
        // 检查是否含有下一字符
        if (Dict.ContainsKey(c))
        {
            return Dict[c].Find(intpuntstring, b);   
        }
        return false;
    }

    /// <summary>
    /// 替换关键字字符为指定字符
    /// </summary>
    public bool Replace(StringBuilder replaceString, string intpuntstring, int i, char replaceChar)
    {
        if(isEnded)
        {
            return true;
        }
        // 读取下一个字符
        int b = i + 1;
        if (b >= intpuntstring.Length)
        {
            return false;
        }
        char c = intpuntstring[b];
        // 检查是否含有下一字符
        if (Dict.ContainsKey(c))
        {
            // 查找下一个字符是否含有下下字符，如果含有，将结束字符改为过滤字符
			if(Dict[c].Replace(replaceString, intpuntstring, b, replaceChar))
			{
				// Written only after the deeper call succeeds, so a partial match leaves
				// replaceString untouched.
				replaceString[b] = replaceChar;
				return true;
			}
			return false;
        }
        return false;
    }

    public void Add(string oldStr)
    {
        // oldStr must be non-empty; KeyWordFilter.Add passes only the remainder of a word of two
        // or more characters.
        char symbol = oldStr[0];
        // 如果想剩余的为0，说明是结束节点
        if (oldStr.Length == 1)
        {
            // 如果已经含有的话就返回
            if (Dict.ContainsKey(symbol))
            {
                // A shorter word that is a prefix of an existing longer one marks the existing
                // node as an end.
                Dict[symbol].isEnded = true;
                return;
            }
            // 保存结尾点
            Dict.Add(symbol, new CharNode(true));
        }
        // 如果不为最后一个，并且已经含有
        else if (Dict.ContainsKey(symbol))
        {
            oldStr = oldStr.Substring(1, oldStr.Length - 1);
            Dict[symbol].Add(oldStr);
        }
        // 如果不为最后一个，且没有该字符，则创建新节点 并获继续添加
        else
        {
            CharNode charNode = new CharNode(false);
            // 保存首字
            Dict.Add(symbol, charNode);
            // 保存剩下的
            oldStr = oldStr.Substring(1, oldStr.Length - 1);
            charNode.Add(oldStr);
        }
    }
}
