/*
 * Holds the player's progress in public fields, reached by the scenes through the static me. Awake
 * loads each field from PlayerPrefs and keeps the field's current value when no key exists, so
 * values set before the first frame act as defaults. saveProgress writes them all back and saves.
 * Lists are stored as comma-joined strings. adz_cycle keeps its own counter in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

// The player's progress, kept in PlayerPrefs between levels and runs.
public class GameManager : MonoBehaviour
{
    public static GameManager me;

    public List<int> item_bag;
    public List<int> item_stuff;
    public List<int> igot_food;
    public List<int> igot_now_food;
    public List<int> igot_skill;
    public List<int> igot_now_skill;
    public int ilvl;
    public int inlevel;
    public int fakeloot;
    public int gemme;
    public float atk;
    public float def;
    public float mtk;

    /// <summary>
    /// Each saved value is loaded over the scene's starting one.
    /// </summary>
    void Awake()
    {
        // The last GameManager to wake is the one every script reaches through me.
        me = this;
        item_bag = load_list("item_bag", item_bag);
        item_stuff = load_list("item_stuff", item_stuff);
        igot_food = load_list("igot_food", igot_food);
        igot_now_food = load_list("igot_now_food", igot_now_food);
        igot_skill = load_list("igot_skill", igot_skill);
        igot_now_skill = load_list("igot_now_skill", igot_now_skill);
        ilvl = PlayerPrefs.GetInt("ilvl", ilvl);
        inlevel = PlayerPrefs.GetInt("inlevel", inlevel);
        fakeloot = PlayerPrefs.GetInt("fakeloot", fakeloot);
        gemme = PlayerPrefs.GetInt("gemme", gemme);
        atk = PlayerPrefs.GetFloat("atk", atk);
        def = PlayerPrefs.GetFloat("def", def);
        mtk = PlayerPrefs.GetFloat("mtk", mtk);
    }

    List<int> load_list(string key, List<int> start)
    {
        if (!PlayerPrefs.HasKey(key))
            return start;
        // Empty entries are dropped, so an empty list, saved as an empty string, loads back as
        // empty; 3,7 loads as [3, 7]. A non-number throws from int.Parse.
        return PlayerPrefs.GetString(key).Split(',').Where(x => x != "").Select(int.Parse).ToList();
    }

    /// <summary>
    /// Everything is written and saved before the first yield, so a level loaded right after the call
    /// loses nothing.
    /// </summary>
    public IEnumerator saveProgress()
    {
        PlayerPrefs.SetString("item_bag", string.Join(",", item_bag));
        PlayerPrefs.SetString("item_stuff", string.Join(",", item_stuff));
        PlayerPrefs.SetString("igot_food", string.Join(",", igot_food));
        PlayerPrefs.SetString("igot_now_food", string.Join(",", igot_now_food));
        PlayerPrefs.SetString("igot_skill", string.Join(",", igot_skill));
        PlayerPrefs.SetString("igot_now_skill", string.Join(",", igot_now_skill));
        PlayerPrefs.SetInt("ilvl", ilvl);
        PlayerPrefs.SetInt("inlevel", inlevel);
        PlayerPrefs.SetInt("fakeloot", fakeloot);
        PlayerPrefs.SetInt("gemme", gemme);
        PlayerPrefs.SetFloat("atk", atk);
        PlayerPrefs.SetFloat("def", def);
        PlayerPrefs.SetFloat("mtk", mtk);
        PlayerPrefs.Save();
        Debug.Log("saveProgress");
        yield return null;
    }

    /// <summary>
    /// Counts the cycles across runs and shows an ad every third.
    /// </summary>
    public void adz_cycle()
    {
        // A missing key reads as 0, so the first call stores 1, and the ad shows on calls 3, 6, 9
        // and so on.
        int cycle = PlayerPrefs.GetInt("adz_cycle") + 1;
        PlayerPrefs.SetInt("adz_cycle", cycle);
        PlayerPrefs.Save();
        if (cycle % 3 == 0)
            Advertisement.Show();
    }

    public string txt_int(float value)
    {
        // The cast truncates toward zero: 2.9 shows 2, and -2.9 shows -2.
        return ((int)value).ToString();
    }
}
