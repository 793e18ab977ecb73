/*
 * Loads the character table from the Data/character JSON asset once, on the first read of
 * Instance, into a dictionary keyed by ID. GetCharacter then looks characters up by that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The speaking characters, from Data/character. An empty ID is a voice with no avatar.
/// </summary>
public class CharacterManager
{
    public class Character
    {
        public string ID;
        public string Name;
        public Color ViewedTextColor;
        public Color NewTextColor;
    }

    static CharacterManager instance;
    public static CharacterManager Instance
    {
        get
        {
            if (instance == null)
                instance = new CharacterManager();
            return instance;
        }
    }

    Dictionary<string, Character> characters = new Dictionary<string, Character>();

    private CharacterManager()
    {
        TextAsset txt = Resources.Load("Data/character") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            Character c = new Character();
            c.ID = jd[i]["ID"].ToString();
            c.Name = jd[i]["Name"].ToString();
            c.ViewedTextColor = ToColor(jd[i]["ViewedTextColor"].ToString());
            c.NewTextColor = ToColor(jd[i]["NewTextColor"].ToString());
            // A duplicate ID in the data makes Add throw, so the constructor fails, instance stays
            // null and the next read of Instance tries the load again.
            characters.Add(c.ID, c);
        }
    }

    public Character GetCharacter(string id)
    {
        Character c;
        // An unknown id leaves c null, so callers get null rather than an exception.
        characters.TryGetValue(id, out c);
        return c;
    }

    // "#rrggbb"
    static Color ToColor(string s)
    {
        // Each channel is the two hex digits after the '#', read in base 16 and scaled to 0..1;
        // for example "#ff8000" gives 255/255, 128/255 and 0/255, that is (1, 0.502, 0), with
        // alpha fixed at 1.
        return new Color(Convert.ToInt32(s.Substring(1, 2), 16) / 255f,
            Convert.ToInt32(s.Substring(3, 2), 16) / 255f,
            Convert.ToInt32(s.Substring(5, 2), 16) / 255f, 1);
    }
}
