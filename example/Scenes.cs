/*
 * Builds each scene in code. Load picks Moba, or Inventory with a kind parsed into invo.bigtype;
 * anything else is only logged. Both builders first clear the world with Engine.Load, then make a
 * GameManager with new-game values, then create the objects and wire them into the public fields
 * the scripts read. Templates sit under an inactive root, so the frame loop never wakes them and
 * GameObject.Find passes them by. No script code runs here: Awake, Start and Update begin only
 * when the host runs frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scenes, built in code as the scene files would hold them. Art is left out.
public static class Scenes
{
    public static void Load(string scene, string type)
    {
        if (scene == "Moba")
            Moba();
        else if (scene == "Inventory" && Enum.TryParse(type, out invo.bigtype bigtype))
            Inventory(bigtype);
        else
            Debug.Log("no scene " + scene + " " + type + ": load Inventory gem|food|skill or load Moba");
    }

    // A new game's values; saved ones load over them in Awake.
    static void game()
    {
        // GameManager.Awake runs on the next frame, after these assignments. There any value found
        // in PlayerPrefs replaces the one set here.
        GameManager gm = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        gm.gemme = 100;
        gm.ilvl = 5;
        gm.inlevel = 7;
        gm.fakeloot = 1;
        gm.item_bag = new List<int> { 3, 7 };
        gm.item_stuff = new List<int> { 2 };
        gm.igot_food = new List<int> { 1, 4 };
        gm.igot_now_food = new List<int>();
        gm.igot_skill = new List<int> { 0, 2 };
        gm.igot_now_skill = new List<int> { 5 };
    }

    static GameObject at(string name, Vector3 position, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        g.transform.position = position;
        return g;
    }

    static GameObject under(GameObject parent, string name, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        g.transform.SetParent(parent.transform);
        return g;
    }

    static DropZone zone(GameObject parent, string name) => under(parent, name, typeof(DropZone)).GetComponent<DropZone>();

    static GameObject templates()
    {
        // Everything under this root is inactive in the hierarchy, so it gets no Awake, Start or
        // Update.
        GameObject t = new GameObject("templates");
        t.SetActive(false);
        return t;
    }

    // Authored ids out of order; stats and price grow with the id.
    static List<GameObject> loots(GameObject templates, string kind, int count)
    {
        List<GameObject> all = new List<GameObject>();
        for (int ii = 0; ii < count; ii++)
        {
            // 7 shares no factor with 30 or 50, so ii * 7 % count gives each id from 0 to count-1
            // exactly once, out of order. With 30, ii 0 to 5 give 0, 7, 14, 21, 28, 5.
            int id = ii * 7 % count;
            Loot l = under(templates, kind + id, typeof(Loot)).GetComponent<Loot>();
            l.id = id;
            // For example, id 6 gives atk 7, def 3, mtk 1.5 and price 40.
            l.atk = id + 1;
            l.def = id / 2f;
            l.mtk = id / 4f;
            l.price = 10 + 5 * id;
            all.Add(l.gameObject);
        }
        return all;
    }

    public static void Inventory(invo.bigtype type)
    {
        // Destroys every root object of the previous scene before anything new is made.
        Engine.Load("Inventory");
        game();
        GameObject g = new GameObject("invo", typeof(RectTransform), typeof(invo));
        invo iv = g.GetComponent<invo>();
        iv.Base_Type = type;
        // One chained assignment turns all four flags on.
        iv.auto_open = iv.shop_open = iv.Boost_ilvl_On_Craft = iv.can_sell = true;
        iv.igot = new List<int>();
        iv.igot_stuff = new List<int>();
        iv.ploot = under(g, "ploot");
        iv.zone_hand = zone(iv.ploot, "hand");
        iv.mstuff = under(g, "mstuff");
        iv.zone_stuff = zone(iv.mstuff, "stuff");
        iv.mcraft = under(g, "mcraft");
        iv.craft2 = zone(iv.mcraft, "craft2");
        iv.craft3 = zone(iv.mcraft, "craft3");
        iv.result = zone(iv.mcraft, "result");
        iv.result.result_craft = true;
        iv.mshop = under(g, "mshop");
        iv.pshop = zone(iv.mshop, "shop").gameObject;
        iv.Panel_loot = under(g, "loot");
        iv.minfo = under(g, "info", typeof(Text));
        iv.txt_info = iv.minfo.GetComponent<Text>();
        iv.txt_money = under(g, "money", typeof(Text)).GetComponent<Text>();
        iv.son_drop = under(g, "son_drop", typeof(AudioSource)).GetComponent<AudioSource>();
        iv.son_craft = under(g, "son_craft", typeof(AudioSource)).GetComponent<AudioSource>();
        iv.son_change_menu = under(g, "son_change_menu", typeof(AudioSource)).GetComponent<AudioSource>();
        iv.son_buy = under(g, "son_buy", typeof(AudioSource)).GetComponent<AudioSource>();
        iv.son_sell = under(g, "son_sell", typeof(AudioSource)).GetComponent<AudioSource>();
        iv.menu = new List<GameObject> { iv.mstuff, iv.mcraft, iv.mshop };
        iv.Panel_all_menu = iv.menu.ToArray();
        iv.Panel_base_menu = new[] { iv.ploot };
        // The shop zone is the DropZone on pshop, the same one that DropZone.OnDrop compares
        // against to tell buying from selling.
        iv.zone_all = new[] { iv.zone_hand, iv.zone_stuff, iv.craft2, iv.craft3, iv.result, iv.pshop.GetComponent<DropZone>() };
        GameObject t = templates();
        iv.carte = under(t, "carte", typeof(Item));
        iv.all_gem = loots(t, "gem", 30);
        iv.all_food = loots(t, "food", 30);
        iv.all_skill = loots(t, "skill", 50);
    }

    /// <summary>
    /// Each team starts with 3 money, an empty unit list and its own attack point object.
    /// </summary>
    static moba.Team team(int tt, Vector3 atk_pos) => new moba.Team
    {
        txt_score = new GameObject("score" + tt, typeof(Text)).GetComponent<Text>(),
        txt_money = new GameObject("money" + tt, typeof(Text)).GetComponent<Text>(),
        atk_pos = at("atk_pos" + tt, atk_pos),
        basic = new List<Basic_anim>(),
        money = 3,
    };

    // The player's units start at the Respawn points and go for the bot's side at the Finish points.
    public static void Moba()
    {
        Engine.Load("Moba");
        game();
        new GameObject("easy", typeof(easy)).GetComponent<easy>().sounds = new[] { new AudioClip { name = "sonclick" } };
        moba m = new GameObject("moba", typeof(moba)).GetComponent<moba>();
        // Team 0 aims at z -20, by the Finish points, and team 1 aims at z -100, by the Respawn
        // points.
        m.equip = new List<moba.Team> { team(0, new Vector3(0, 10, -20)), team(1, new Vector3(0, 10, -100)) };
        GameObject t = templates();
        m.obj = new List<GameObject>();
        // Unit stats cycle with the index. Unit 5 has life 15, power 5, speed 6 and range 10,
        // since ii % 3 * 2 groups as (ii % 3) * 2.
        for (int ii = 0; ii < 13; ii++)
        {
            // The Animator is required because Basic_anim.Update plays a state on it every frame.
            Basic_anim b = under(t, "unit" + ii, typeof(Animator), typeof(Basic_anim), typeof(mecaenable)).GetComponent<Basic_anim>();
            b.life = 10 + ii;
            b.power = 4 + ii % 4;
            b.speed = 4 + ii % 3;
            b.range = 6 + ii % 3 * 2;
            m.obj.Add(b.gameObject);
        }
        at("respawn0", new Vector3(-5, 10, -100)).tag = "Respawn";
        at("respawn1", new Vector3(5, 10, -100)).tag = "Respawn";
        at("finish0", new Vector3(-5, 10, -20)).tag = "Finish";
        at("finish1", new Vector3(5, 10, -20)).tag = "Finish";
        // The MainCamera tag is what Camera.main looks for.
        at("Main Camera", new Vector3(0, 60, -160), typeof(Camera)).tag = "MainCamera";
        GameObject rig = new GameObject("camrig", typeof(Animation), typeof(move_cam));
        rig.GetComponent<move_cam>().anime = rig.GetComponent<Animation>();
        mijump coin = at("coin", new Vector3(0, 10, -60), typeof(mijump)).GetComponent<mijump>();
        coin.move_to = new Vector3(0, 10, -90);
        coin.durer = 1;
        GameObject floor = new GameObject("floor", typeof(MeshRenderer), typeof(matbylvl));
        floor.GetComponent<MeshRenderer>().materials = new[] { new Material { name = "ground" } };
        matbylvl byl = floor.GetComponent<matbylvl>();
        byl.mat = new[] { new Material { name = "grass" }, new Material { name = "sand" }, new Material { name = "snow" } };
        byl.bylvl = true;
        GameObject lamp = new GameObject("lamp", typeof(MeshRenderer), typeof(materialemision));
        lamp.GetComponent<MeshRenderer>().materials = new[] { new Material { name = "lamp" } };
    }
}
