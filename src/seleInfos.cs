/*
 * Loads choice options from the JSON text asset Data/seleInfo into a static dictionary keyed by
 * choice ID. Each ID holds a list of one-entry dictionaries from a country label to options A to
 * D. Start loads only while the dictionary is empty. getTalkList returns an ID's options for the
 * label that matches the system language, or null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文字选择解析
/// </summary>
public class seleInfos : MonoBehaviour
{

    public static Dictionary<string, List<Dictionary<string, ArrayList>>> langhuageDire = new Dictionary<string, List<Dictionary<string, ArrayList>>>();

    void Start()
    {
        if (langhuageDire.Count == 0)
        { 
            newRead();
        }
    }

    public static ArrayList getTalkList(int time)
    {
        string countryy = string.Empty;
        SystemLanguage lang = Application.systemLanguage;
        // Chinese variants map to 中国, Japanese to 日本 and every other language to USA; the 国家
        // values in the data must use these labels.
        if (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional)
        {
            countryy = "中国";
        }
        else if (lang == SystemLanguage.Japanese)
        {
            countryy = "日本";
        }
        else
        {
            countryy = "USA";
        }

        if (!langhuageDire.ContainsKey(string.Empty + time))
        {
            print("当前EXCEl里没有该对话id，请添加time--" + time);
            return null;
        }

        for (int i = 0; i < langhuageDire[time.ToString()].Count; i++)
        {
            foreach (var kv in langhuageDire[time.ToString()][i])
            {
                if (kv.Key == countryy)
                {
                    return kv.Value;
                }
            }
        }
        print("当前EXCEl里没有该国家提示，请添加Contury--" + countryy);
        return null;
    }

    private void newRead()
    {
        TextAsset txt = Resources.Load("Data/seleInfo") as TextAsset;//根据地址路径加入文件
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(txt.text);//读取信息（先转换成列表）
        for (int i = 0; i < jd.Count;i++ )
        {
            Dictionary<string, ArrayList> countryOptions = new Dictionary<string, ArrayList>();
            ArrayList getLanuageList = new ArrayList();
            string listCountry = jd[i]["国家"].ToString();//读取的国家
            string listTimeID = jd[i]["选择ID"].ToString();//读取对应的ID
            // An empty 选择ID ends the whole load at that row, so rows after it are not read.
            if (listTimeID == string.Empty)
            {
                return;
            }
            // Reparsing normalises the ID, so "007" becomes "7" and matches time.ToString() in
            // getTalkList.
            listTimeID = int.Parse(listTimeID).ToString();
            string listA = jd[i]["选A"].ToString();
            string listB = jd[i]["选B"].ToString();
            string listC = jd[i]["选C"].ToString();
            string listD = jd[i]["选D"].ToString();
            getLanuageList.Add(listA);
            getLanuageList.Add(listB);
            getLanuageList.Add(listC);
            getLanuageList.Add(listD);
            List<Dictionary<string, ArrayList>> saveCountType = new List<Dictionary<string, ArrayList>>();
            countryOptions.Add(listCountry, getLanuageList);//往字典中添加国家及文字列表
            saveCountType.Add(countryOptions);
            try
            {
                // Add throws ArgumentException for an ID already present; the catch then appends
                // this row's country entry to that ID's list, so an ID collects one entry per row.
                langhuageDire.Add(listTimeID, saveCountType);
            }catch(System.ArgumentException)
            {
                langhuageDire[listTimeID].Add(countryOptions);
            }
        }       
    }
} 
