/*
 * Drives a card inventory screen for one of three item catalogs (gem, food or skill), chosen by
 * Base_Type, whose prefabs are sorted by Loot.id and renumbered so an item id is its index in all.
 * TryOpen binds igot and igot_stuff to lists held by GameManager, turns each id into a card in the
 * hand and equipment zones, and may fill the shop. tryquit reads the cards back out of the zones
 * into those lists, saves and loads the Menu scene. Two craft slots produce a preview card in the
 * result zone. Equipment cards feed atk, def and mtk, which Update recomputes every frame while
 * the equipment zone is active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class invo : MonoBehaviour
{

    [SerializeField]
    public enum imake {sacs, shop, craft, stuff, skill}
    /// <summary>
    /// Current menu mode, set by the Open_* methods; global_change re-checks the craft slots only
    /// in craft mode.
    /// </summary>
    public imake make;

	[Header ("Base")]
    public bigtype Base_Type;
    [SerializeField]
    public enum bigtype { gem, food, skill }
    
    public bool auto_open;
    public bool shop_open;
    public bool stuff_always_open;
    public bool can_sell = true;
    public float money;
    public int gem;
    public Text txt_money;
    public static invo me { get; private set; }


	

	[Header ("Item")]
	public GameObject carte;
    public Color[] color;
    /// <summary>
    /// Active catalog. Start replaces it with a new sorted list built from all_gem, all_food or
    /// all_skill, so ids index it directly and the three source lists keep their own order.
    /// </summary>
    public List<GameObject> all;
    
    public List<GameObject> all_gem;
    public List<GameObject> all_food;
    public List<GameObject> all_skill;

    /// <summary>
    /// Ids of the cards in the hand. After TryOpen this is the GameManager list itself, so changes
    /// here also change GameManager's data.
    /// </summary>
    public List<int> igot;
    /// <summary>
    /// Ids of equipped cards, bound to a GameManager list in TryOpen in the same way as igot.
    /// </summary>
    public List<int> igot_stuff;

    public List<DropZone> forcraft;

    public List<Sprite> type;
    [SerializeField]
    public enum rare { Noobs, Commun, Rare, Epic, Legendary, Star }
	

	[Header("----Craft-----")]
	public DropZone  craft3;
	public DropZone  craft2;
	public DropZone  result;
	/// <summary>
	/// Card most recently made by Create_card; check_for_craft reads it right after creating the
	/// result card.
	/// </summary>
	public GameObject Lastcraft;
	/// <summary>
	/// Preview card in the result zone, destroyed and rebuilt by each check_for_craft.
	/// </summary>
	public GameObject crafted;

	public DropZone zone_hand;
    public DropZone zone_stuff;
    public DropZone[] zone_all;
	[Header ("-----Menu-----")]
	public GameObject pstuff;
    public GameObject pcraft;
    public GameObject pshop;
    public GameObject ploot;
		
    public GameObject mstuff;
    public GameObject mcraft;
    public GameObject mshop;
    public GameObject mloot;
	[Header ("-----Other-----")]
    public List<GameObject> menu;
    public List<Item> all_item;
	public Canvas cc;
	public GameObject minfo;
	public Text txt_info;
	[Header("-----Stuff-----")]
	public float atk;
	public float def;
	public float mtk;
	public int ilvl;
    public Vector2 fake_occlusion;
	
	[Header ("-----Audio-----")]
	public AudioSource son_drop;
    public AudioSource son_craft;
    public AudioSource son_change_menu;
    public AudioSource son_buy;
    public AudioSource son_sell;
	
	[Header ("----OPTION-----")]
	public bool Boost_ilvl_On_Craft;
  public bool Loot_Direct;
  public List<GameObject> reord;
  public GameObject Panel_loot;
  public GameObject[] Panel_base_menu;
  public GameObject[] Panel_all_menu;

    void Awake()
    {
        me = this;
    }

    IEnumerator Start()
    {
        // Waits 0.1 s before hiding the panels and building all, so nothing below runs in the
        // first frames.
        yield return new WaitForSeconds(0.1f);
        foreach (GameObject jj in Panel_base_menu)
            jj.SetActive(false);

        foreach (GameObject jj in Panel_all_menu)
            jj.SetActive(false);


        if (Base_Type == bigtype.gem)
            all = all_gem;


        if (Base_Type == bigtype.food)
            all = all_food;


        if (Base_Type == bigtype.skill)
            all = all_skill;


        // Sorting and then renumbering makes id equal to position: prefab ids 3, 7 and 12 become
        // 0, 1 and 2. Stored ids are looked up as all[id], so they depend on this order, and the
        // new values are written into the Loot components.
        all = all.OrderBy(x => x.GetComponent<Loot>().id).ToList();
        for (int ii = 0; ii < all.Count; ii++)
        {
            all[ii].GetComponent<Loot>().iam = ii;
            all[ii].GetComponent<Loot>().id = ii;
        }
        
        // Without auto_open, igot keeps its serialized contents until TryOpen is called.
        if (auto_open)
            TryOpen();
    }


    public void drop_loot()
    {
        // The 100 cap counts item_bag only, whatever Base_Type is.
        if (GameManager.me.item_bag.Count >= 100)
        {
            Debug.Log("invotory is full");
            return;
        }


        ilvl = GameManager.me.ilvl;
        // The int Random.Range excludes its upper bound, so jj runs from ilvl-10 to ilvl+9 before
        // clamping. With ilvl 5, values below 0 become 0; with ilvl 500 and 100 items, every drop
        // is id 99.
        int jj = Random.Range(ilvl-10, ilvl+10);
        jj = Mathf.Clamp(jj, 0, all.Count - 1);
        GameManager.me.item_bag.Add(jj);

        // Shows the dropped item for 1.5 seconds in Panel_loot.
        StartCoroutine("Create_Loot", jj);

      if (Loot_Direct)
      {
          // With Loot_Direct on, the id is also placed in the visible hand. In gem mode igot can
          // be the same list as item_bag after TryOpen, and then the id is not added again.
          // Before TryOpen, gem mode leaves the card to TryOpen.
          if (igot != GameManager.me.item_bag)
              igot.Add(jj);
              List<int> nn = new List<int>();
              nn.Add(jj);
          if (Base_Type != bigtype.gem || igot == GameManager.me.item_bag)
          Create_card(nn, zone_hand.transform, carte);
      }
    }

    /// <summary>
    /// Like drop_loot for a given id: it checks the 100 cap and writes item_bag. It adds to igot
    /// and the hand only when Loot_Direct is set.
    /// </summary>
    public void drop_this_loot(int iam)
    {
        if (GameManager.me.item_bag.Count >= 100)
        {
            Debug.Log("invotory is full");
            return;
        }

        GameManager.me.item_bag.Add(iam);
        if (Loot_Direct)
        {
            if (igot != GameManager.me.item_bag)
                igot.Add(iam);
            List<int> nn = new List<int>();
            nn.Add(iam);
            if (Base_Type != bigtype.gem || igot == GameManager.me.item_bag)
            Create_card(nn, zone_hand.transform, carte);
        }
    }
    
    /// <summary>
    /// Shows a picture-only card of all[id] in Panel_loot, then after 1.5 s destroys it and hides
    /// the panel.
    /// </summary>
    public IEnumerator Create_Loot(int id)
    {
        Debug.Log("Create Loot "+id);
        Panel_loot.SetActive(true);
        GameObject frag = Instantiate(carte, transform.position, Quaternion.identity) as GameObject;
        frag.transform.SetParent(Panel_loot.transform);

        GameObject k = Instantiate(all[id], transform.position, Quaternion.identity) as GameObject;
        k.transform.SetParent(frag.transform);
        frag.GetComponent<Item>().loot = k.GetComponent<Loot>();
        frag.GetComponent<Item>().only_img = true;
        frag.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Destroy(frag);
        Panel_loot.SetActive(false);

    }

  
    
    public void TryOpen()
    {

        Debug.Log("TryOpen");
        // money mirrors GameManager.gemme while the screen is open and is written back, truncated,
        // in tryquit.
        money = GameManager.me.gemme;
        foreach (GameObject gg in Panel_base_menu)
            gg.SetActive(true);

        // fakeloot is consumed here and reset to 0, so these pending drops happen once per
        // opening.
        for(int ii = 0; ii< GameManager.me.fakeloot; ii++)
            drop_loot();

        GameManager.me.fakeloot = 0;
        if (Base_Type == bigtype.gem)
        {
            // Plain reference assignments: igot and igot_stuff become the GameManager lists
            // themselves, not copies.
            igot = GameManager.me.item_bag;
            igot_stuff = GameManager.me.item_stuff;
        }
        if (Base_Type == bigtype.food)
        {
            igot = GameManager.me.igot_food;
            igot_stuff = GameManager.me.igot_now_food;
        }
        if (Base_Type == bigtype.skill)
        {
            igot = GameManager.me.igot_skill;
            igot_stuff = GameManager.me.igot_now_skill;
        }

        Debug.Log(" " + gameObject.GetComponent<RectTransform>().anchoredPosition3D);
        // Cards built into zone_stuff add their stats to atk, def and mtk inside Create_card.
        Create_card(igot, zone_hand.transform, carte);
        Create_card(igot_stuff, zone_stuff.transform, carte);
        if (make == imake.shop)
            Open_shop();
        if (stuff_always_open)
            mstuff.SetActive(true);

        if (shop_open)
            Add_Item_Shop();

        // Forces the canvas layout to update now, so the new cards are placed at once.
        Canvas.ForceUpdateCanvases();
    }


    public void Add_Item_Shop()
    {
        List<int> offer = new List<int>();
        ilvl = GameManager.me.ilvl;
        if (Base_Type == bigtype.gem)
        {
            // Gem offers sit near ilvl, ilvl+50, ilvl+100 and ilvl+200, each from -10 to +9 around
            // that value and clamped. With ilvl 0 and 150 items, the picks fall in 0-9, 40-59,
            // 90-109 and exactly 149.
            int jj = Mathf.Clamp(Random.Range(ilvl - 10, ilvl + 10), 0, all.Count - 1);
            offer.Add(jj);
            jj = Mathf.Clamp(Random.Range(ilvl + 50 - 10, ilvl + 50 + 10), 0, all.Count - 1);
            offer.Add(jj);
            jj = Mathf.Clamp(Random.Range(ilvl + 100 - 10, ilvl + 100 + 10), 0, all.Count - 1);
            offer.Add(jj);
            jj = Mathf.Clamp(Random.Range(ilvl + 200 - 10, ilvl + 200 + 10), 0, all.Count - 1);
            offer.Add(jj);
        }

        if (Base_Type == bigtype.food)
        {
            // Food offers three ids near ilvl, and the three may repeat.
            int jj = Mathf.Clamp(Random.Range(ilvl - 10, ilvl + 10), 0, all.Count - 1);
            offer.Add(jj);
            jj = Mathf.Clamp(Random.Range(ilvl - 10, ilvl + 10), 0, all.Count - 1);
            offer.Add(jj);
            jj = Mathf.Clamp(Random.Range(ilvl - 10, ilvl + 10), 0, all.Count - 1);
            offer.Add(jj);
        }

        if (Base_Type == bigtype.skill)
        {
            // Skill mode offers up to 3 ids from 0-49 not already in the hand, stuff or shop
            // zones, refreshed first, nor picked before.
            zone_hand.refresh();
            zone_stuff.refresh();
            pshop.GetComponent<DropZone>().refresh();
            List<int> iam_gotted = new List<int>();
            List<int> todsp = new List<int>();
            foreach (Item iii in zone_hand.igot)
                iam_gotted.Add(iii.iam);

            foreach (Item iii in zone_stuff.igot)
                iam_gotted.Add(iii.iam);

            foreach(Item iii in  pshop.GetComponent<DropZone>().igot)
                iam_gotted.Add(iii.iam);
            iam_gotted.AddRange(offer);


            for (int jj = 0; jj < 50; jj++)
                if (!iam_gotted.Contains(jj))
                    todsp.Add(jj);

            // If all 50 ids are taken, this pass adds nothing, so fewer than three ids may be
            // offered.
            if (todsp.Count != 0)
            {
                int jj = Random.Range(0, todsp.Count);
                offer.Add(todsp[jj]);
            }

            // The excluded set is rebuilt with the id just offered included, so the three picks
            // differ from each other.
            iam_gotted = new List<int>();
            todsp = new List<int>();
            foreach (Item iii in zone_hand.igot)
                iam_gotted.Add(iii.iam);

            foreach (Item iii in zone_stuff.igot)
                iam_gotted.Add(iii.iam);

            foreach (Item iii in pshop.GetComponent<DropZone>().igot)
                iam_gotted.Add(iii.iam);
            iam_gotted.AddRange(offer);


            for (int jj = 0; jj < 50; jj++)
                if (!iam_gotted.Contains(jj))
                    todsp.Add(jj);

            if (todsp.Count != 0)
            {
                int jj = Random.Range(0, todsp.Count);
                offer.Add(todsp[jj]);
            }
            iam_gotted = new List<int>();
            todsp = new List<int>();
            foreach (Item iii in zone_hand.igot)
                iam_gotted.Add(iii.iam);

            foreach (Item iii in zone_stuff.igot)
                iam_gotted.Add(iii.iam);

            foreach (Item iii in pshop.GetComponent<DropZone>().igot)
                iam_gotted.Add(iii.iam);
            iam_gotted.AddRange(offer);


            for (int jj = 0; jj < 50; jj++)
                if (!iam_gotted.Contains(jj))
                    todsp.Add(jj);

            if (todsp.Count != 0)
            {
                int jj = Random.Range(0, todsp.Count);
                offer.Add(todsp[jj]);
            }
        }

        Create_card(offer, pshop.transform, carte);
        Canvas.ForceUpdateCanvases();
    }

    public void tryquit ()
    {
        // Panels are shown first because GetComponentsInChildren skips inactive objects by
        // default, so cards under hidden menus would otherwise be missed and not saved.
        foreach (GameObject gg in Panel_base_menu)
            gg.SetActive(true);
        foreach (GameObject gg in Panel_all_menu)
            gg.SetActive(true);

        zone_hand.igot = zone_hand.GetComponentsInChildren<Item>().ToList();
        zone_stuff.igot = zone_stuff.GetComponentsInChildren<Item>().ToList();
        craft2.igot = craft2.GetComponentsInChildren<Item>().ToList();
        craft3.igot = craft3.GetComponentsInChildren<Item>().ToList();


        // Clearing igot also clears the bound GameManager list; the loops below refill it from the
        // zones.
        igot.Clear();
        igot_stuff.Clear();

        foreach (Item ii in zone_hand.igot)
            igot.Add(ii.loot.id);

        foreach (Item ii in zone_stuff.igot)
            igot_stuff.Add(ii.loot.id);

        // Cards left in the craft slots go back to the hand list. The result zone is not read, so
        // its preview card is not saved.
        foreach (Item ii in craft2.igot)
            igot.Add(ii.loot.id);

        foreach (Item ii in craft3.igot)
            igot.Add(ii.loot.id);

        foreach (int jj in igot)
            Debug.Log("SAVE item " + jj);

        if (Base_Type == bigtype.gem)
        {
            GameManager.me.item_bag = igot;
            GameManager.me.item_stuff = igot_stuff;
        }

        if (Base_Type == bigtype.food)
        {
            GameManager.me.igot_food = igot;
            GameManager.me.igot_now_food = igot_stuff;
        }

        if (Base_Type == bigtype.skill)
        {
            GameManager.me.igot_skill = igot;
            GameManager.me.igot_now_skill = igot_stuff;
        }



        // The cast truncates: a money of 12.9 is saved as 12.
        GameManager.me.gemme = (int)money;
        GameManager.me.atk = atk;
        GameManager.me.def = def;
        GameManager.me.mtk = mtk;
        // The save coroutine is started on GameManager, not on this object, before this scene's
        // cards are destroyed and the Menu scene loads.
        GameManager.me.StartCoroutine("saveProgress");
        // Every zone's cards are destroyed now that their ids are stored.
        foreach(DropZone uu in zone_all)
        {
            uu.igot = uu.GetComponentsInChildren<Item>().ToList();
            Debug.Log(uu.name + "item."+uu.igot.Count);
            foreach (Item mm in uu.igot)
                Destroy(mm.gameObject);
        }

        foreach (GameObject gg in Panel_base_menu)
            gg.SetActive(false);

        foreach (GameObject gg in Panel_all_menu)
            gg.SetActive(false);

                Debug.Log("End ");
        GameManager.me.adz_cycle();
        // easy is told of the exit only when an instance exists.
        if (easy.me != null)
            easy.me.invo_quit();
        Application.LoadLevel("Menu");
    }


    public void mask_all()
    {
        // Hides every object in menu; the Open_* methods call it before showing their own panel.
        foreach (GameObject gg in menu)
            gg.SetActive(false);
    }

    /// <summary>
    /// Each int in ids must be a valid index into all. The card is parented to where, which must
    /// have a DropZone. Stats are added only for zone_stuff, so cards created there twice are
    /// counted twice until refresh_power runs.
    /// </summary>
    public void Create_card(List<int> ids, Transform where, GameObject cart)
    {
        for (int ii = 0; ii < ids.Count; ii++)
        {

            Debug.Log(where.name + "Create_card" + ids[ii]);
            // Each card is a copy of cart at this object's position, with a copy of the catalog
            // prefab as its child; Item.loot links them. The card's name joins the id and the
            // prefab name, so id 12 gives "12" followed by that name.
            GameObject frag = Instantiate(cart, transform.position, Quaternion.identity) as GameObject;
            frag.transform.SetParent(where);
            GameObject k = Instantiate(all[ids[ii]], transform.position, Quaternion.identity) as GameObject;
            k.transform.SetParent(frag.transform);
            frag.GetComponent<Item>().loot = k.GetComponent<Loot>();
            Lastcraft = frag;
            frag.name = ids[ii].ToString() + all[ids[ii]].name;
            frag.SetActive(true);
            // The card copies result_craft from the DropZone of its parent.
            frag.GetComponent<Item>().result_craft = where.GetComponent<DropZone>().result_craft;

            if (where == zone_stuff.transform)
            {
                atk += frag.GetComponent<Item>().loot.atk;
                def += frag.GetComponent<Item>().loot.def;
                mtk += frag.GetComponent<Item>().loot.mtk;
            }
        }
    }


    public void Craft()
    {
    }

    public void Open_Hand()
    {
        // Toggles the hand panel.
        ploot.SetActive(!ploot.activeInHierarchy);
    }


    public void Info2(string str)
    {
       // Update also calls this every frame to show stats while the equipment zone is active.
       minfo.SetActive(true);
       txt_info.text = str;
    }

    public void Open_craft()
    {
        son_change_menu.Play();

        // Pressing for a menu that is already open closes all menus; otherwise the others are
        // hidden and this one is shown. Open_stuff and Open_shop follow the same pattern.
        if (mcraft.activeInHierarchy)
            mask_all();
        else
        {
            Debug.Log("Open_craft");
            mask_all();
            mcraft.SetActive(!mcraft.activeInHierarchy);
            make = imake.craft;
            if (stuff_always_open)
                mstuff.SetActive(true);
            ploot.SetActive(true);
        }
    }

    public void Open_stuff()
    {
        son_change_menu.Play();

        if (mstuff.activeInHierarchy)
            mask_all();
        else
        {
            Debug.Log("Open_stuff");
            mask_all();    
            mstuff.SetActive(!mstuff.activeInHierarchy);
            make = imake.stuff;
            ploot.SetActive(true);
        }
    }
    public void Open_shop()
    {
        son_change_menu.Play();

        Debug.Log("Open_shop");
        if (mshop.activeInHierarchy)
            mask_all();
        else
        { 
            mask_all();
            mshop.SetActive(!mshop.activeInHierarchy);
            make = imake.shop;
            if (stuff_always_open)
                mstuff.SetActive(true);
            ploot.SetActive(true);
        }
    }

    public void Close_Bag()
    {
        Debug.Log("Close_Bag");
        gameObject.SetActive(false);
    }

	 
    void OnApplicationQuit()
    {
    }
    private void Save()
    {


    }

    private void Load()
    {

    }

    public void global_change()
    {
        Debug.Log("global_change");
        son_drop.Play();

        // Only craft mode re-evaluates the slots after a change.
        if (make == imake.craft)
            check_for_craft();
    }


    public void check_for_craft()
    {
        Debug.Log("check_for_craft");
        // The old preview is removed first, so the result zone holds at most the card made below.
        if (crafted != null)
        Destroy(crafted);
        crafted = null;

        craft2.igot = craft2.GetComponentsInChildren<Item>().ToList();
        craft3.igot = craft3.GetComponentsInChildren<Item>().ToList();

        // Both slots need a card; otherwise no preview is made.
        if (craft2.igot.Count == 0)
            return;

        if (craft3.igot.Count == 0)
            return;

        int k1 = craft2.igot[0].loot.id;
        int k2 = craft3.igot[0].loot.id;
        if (crafted == null)
        { 
            son_craft.Play();
            List<int> outer_craft = new List<int>();
            int min = Mathf.Min(k1, k2);
            int max = Mathf.Max(k1, k2);

            // The result is the truncated midpoint plus 2, moved up one more if it hits an input.
            // Ids 4 and 10 give 9. Ids 3 and 7 give 7, which equals the max, so the result becomes
            // 8. At the last index the clamp can leave it equal to an input.
            int k3 = Mathf.Clamp(((int)Mathf.Lerp(min, max, 0.5f)) + 2, 0, all.Count - 1);
            if (k3 == k1 || k3 == k2)
                k3 = Mathf.Clamp(k3 + 1, 0, all.Count - 1);

            outer_craft.Add(k3);
            Info2("Craft "+all[k3].GetComponent<Loot>().name);
            Create_card(outer_craft, result.transform, carte);
            crafted = Lastcraft;
        }
    }


    public void craft_finish()
    {
        Debug.Log("craft_finish");
        son_craft.Play();
        // Slots are refreshed so their igot lists hold the current cards, then the first card of
        // each input slot is destroyed. With crafted cleared, the result card stays put and is not
        // destroyed by the next check.
        craft2.refresh();
        craft3.refresh();
        crafted = null;
        if (craft2.igot.Count != 0)
            Destroy(craft2.igot[0].gameObject);

        if (craft3.igot.Count != 0)
            Destroy(craft3.igot[0].gameObject);

        craft2.refresh();
        craft3.refresh();
        result.refresh();
        if (Boost_ilvl_On_Craft)
            GameManager.me.ilvl++;
    }


    public void refresh_power()
    {
        // Totals restart from zero and are summed from the cards now under zone_stuff, replacing
        // any sums that Create_card added.
        me.atk = 0;
        me.def = 0;
        me.mtk = 0;
        zone_stuff.igot = zone_stuff.GetComponentsInChildren<Item>().ToList();
        foreach (Item ii in zone_stuff.igot)
        {
            if (ii != null)
            {
                me.atk += ii.loot.atk;
                me.def += ii.loot.def;
                me.mtk += ii.loot.mtk;
            }
        }
    }
	
    void Update()
    {
        txt_money.text = GameManager.me.txt_int(money);
        if (zone_stuff.isActiveAndEnabled)
        {
          // The text is set before refresh_power runs, so it shows the totals from the previous
          // frame.
          me.Info2("Atk: "+me.atk+"     Def: "+me.def+"     Pow: "+me.mtk);
          refresh_power();
        }
    }
	
}
