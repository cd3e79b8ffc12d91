/*
 * Small string helpers: parsing comma-separated integers and vectors with a logged fallback to
 * defaults, replacing "<key>" placeholders, case-insensitive substring tests, and inserting
 * thousands separators into numbers. CommaSeparatedStringToIntArray feeds ConvertStringToVector3
 * and parses each piece through ConvertStringToInt, so a bad piece becomes 0 instead of failing
 * the whole string.
 */
using System;  
using System.Collections.Generic;  
using UnityEngine;  
  

public static class StringUtil
{

    #region CSV相关
    //将用逗号隔开的字符串解析转化为整数数组 例如598456，121213，15454
    public static void CommaSeparatedStringToIntArray(string commaSeparatedString,out int[] outIntArray)
    {
        if (String.IsNullOrEmpty(commaSeparatedString))
        {
            outIntArray = null;
            return;
        }

        // Splits on the ASCII comma only; each piece parses independently, so "5,x,7" gives [5, 0,
        // 7] with one warning, and null or empty input gives a null array.
        string[] tempStrArray = commaSeparatedString.Split(',');
        if (tempStrArray.Length == 0)
        {
            outIntArray = null;
            return;
        }

        outIntArray = new int[tempStrArray.Length];
        for (int i = 0; i < outIntArray.Length; i++)
        {
             outIntArray[i] = ConvertStringToInt(tempStrArray[i]);
        }
    }
    #endregion

    
    //转换文字到浮点数
    public static float ConvertStringToFloat(string str, float defaultValue = 0)
    {
        float val = defaultValue;

        if (!string.IsNullOrEmpty(str))
        {
            // float.TryParse here follows the current culture, and a failed parse writes 0 to val,
            // hence the reset to the default.
            if (!float.TryParse(str, out val))
            {
                val = defaultValue;
                WICore.GeneralWarning(string.Format("fail to parese string({0}) to int, use default value {1}", str, defaultValue));
            }
        }
        return val;
    }

    //转换文字到整数
    public static int ConvertStringToInt(string str, int defaultValue = 0)
    {
        int val = defaultValue;

        if (!string.IsNullOrEmpty(str))
        {
            // A failed TryParse writes 0 to val, so the default is restored explicitly; null or
            // empty input returns the default without a warning.
            if(!int.TryParse(str, out val))
            {
                val = defaultValue;
                WICore.GeneralWarning(string.Format("fail to parese string({0}) to int, use default value {1}",str,defaultValue));
            }
        }

        return val;
    }

   

    //转化文本到Vector3数据，例如"5，6" 则转化为 Vecot2（5，6）
    public static Vector3 ConvertStringToVector3(String str)
    {
        int[] intNumArray = null;
        CommaSeparatedStringToIntArray(str, out intNumArray);
        // Two values give a Vector2 widened with z = 0, e.g. "5,6" gives (5, 6, 0); any other
        // count, or empty input, logs and returns Vector3.zero.
        if (intNumArray != null && (intNumArray.Length == 2 || intNumArray.Length == 3))
        {
            Vector3 returnVector;
            if (intNumArray.Length == 2)
            {
                returnVector = new Vector2(intNumArray[0], intNumArray[1]);
            }
            else
            {
                returnVector = new Vector3(intNumArray[0], intNumArray[1], intNumArray[2]);
            }
            return returnVector;

        }

        WICore.InternalWarning("StringUtil::ConvertStringToVector3 invalid parameter " + str);
        return Vector3.zero;
    }


    //formatparams
    //格式化文字,将格式化字符替换为对应的数据 比如"hello your name is<name>" 会将"<name>"替换为对象  你的名字。
    public static string FormatParams(string stringFormat, string key, string value)
    {
        string key2 = string.Format("<{0}>", key);
        string value2 = value;
        // Replaces every occurrence of "<key>", e.g. key "level" and value "7" turn "lv <level>"
        // into "lv 7".
        string result = stringFormat.Replace(key2, value2);
        return result;
    }

    public static string FormatParams(string stringFormat, Dictionary<string, string> keyValues)
    {
        // Pairs are applied in dictionary enumeration order, so a value containing another "<key>"
        // can be replaced by a later pair.
        foreach (KeyValuePair<string, string> kvPair in keyValues)
        {
            string key2 = string.Format("<{0}>", kvPair.Key);
            string value2 = kvPair.Value;
            stringFormat = stringFormat.Replace(key2, value2);
        }

        return stringFormat;
    }

    public static string ReplaceString(string targetString, string from, int to)
    {
        return ReplaceString(targetString, from, to.ToString());
    }

    public static string ReplaceString(string targetString, string from, string to)
    {
        // Null or empty targets are returned as they are.
        if (string.IsNullOrEmpty(targetString))
        {
            return targetString;
        }
        var outString = targetString.Replace(from, to);
        return outString;
    }

    //判断字符合否包含
    public static bool ContainsIgnoreCase(this string source, string toCheck)
    {
        // Ordinal, case-insensitive match; an empty toCheck always matches because IndexOf returns
        // 0 for it.
        return source.Contains(toCheck, StringComparison.OrdinalIgnoreCase);
    }
    
    //判断字符合否包含
    public static bool Contains(this string source, string toCheck, StringComparison comp)
    {
        return source.IndexOf(toCheck, comp) >= 0;
    }

	public static int GetHashCode(string str)
	{
        int hash = 0;

        // Null maps to 0 instead of throwing.
        if (str != null)
        {
            hash = str.GetHashCode();
        }

        return hash;
	}

    private const string PortraitUrlSuffix40 = "/40";
    private const string PortraitUrlSuffix100 = "/100";
    /**
	 * Convert the QQ portrait url from w100 to w40.
	 */
    public static string ConvertQQPortraitUrl100To40(string urlWidth100)
    {
        string urlWidth40 = urlWidth100;
        // Only a trailing "/100" is replaced, e.g. "a/b/100" becomes "a/b/40"; any other input is
        // returned unchanged.
        if (!String.IsNullOrEmpty(urlWidth100) && urlWidth100.EndsWith(PortraitUrlSuffix100))
        {
            int suffixStart = urlWidth100.LastIndexOf(PortraitUrlSuffix100);
            if (suffixStart >= 0)
            {
                string urlPrefix = urlWidth100.Remove(suffixStart);
                urlWidth40 = urlPrefix + PortraitUrlSuffix40;
            }
        }

        return urlWidth40;
    }

    public static string FormatNumber(int number)
    {
        string str = number.ToString();

        // Inserts a comma every three digits from the right; each insert lengthens the string by
        // one, hence the step of 4. For 1234567: i = 3 inserts at 4 giving "1234,567", then i = 7
        // inserts at 1 giving "1,234,567".
        for (int i = 3; i < str.Length; i += 4)
        {
            str = str.Insert(str.Length - i, ",");
        }
        return str;
    }
    
    /// <summary>
    /// 格式化字符串数字结果 如 1,555,555,555
    /// </summary>
    /// <param name="numberStr"></param>
    /// <returns></returns>
    public static string FormatNumber(string numberStr)
    {
        int tmp = 0;
        // Digits are grouped only when the text parses as an int, so non-numeric text or numbers
        // outside the int range come back unchanged.
        bool isParseOk = int.TryParse(numberStr,out tmp);
        if (isParseOk)
        {
            for (int i = 3; i < numberStr.Length; i += 4)
            {
                numberStr = numberStr.Insert(numberStr.Length - i, ",");
            }
        }

        return numberStr;
    }
    
}
