/*
 * Runs a two-team unit battle: team 0 is the player's side and team 1 the bot's, and each spends
 * one money per spawned unit. Start staggers the opening spawns and starts a repeating bot turn.
 * Each death pays the other team, and the match ends once either side has no units left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class moba : MonoBehaviour {

    public static moba me { get; private set; }
 
    [System.Serializable]
    public class Team
    {
        public Text txt_score;
        public Text txt_money;
        public List<GameObject> obj;
        public List<Basic_anim> basic;
        public GameObject[] pos;
        public Transform goal;
        public int score;
        public int money;
        public GameObject atk_pos;
    }
    public List<Team> equip;
    void Awake()
    {
        me = this;
    }
    public List<GameObject> obj;
    public Vector3 Vmax;
    public Vector3 Vmin;
    public Vector3 Lmin;
    public Vector3 Lmax;
    public Vector3 look;
    public float mov;
    public float fial;
    public float speed_cam =1.5f;

    /// <summary>
    /// The bot turn is scheduled at t=3 s and first runs at t=6 s, then every 0.5 s. Each side
    /// tries one spawn at t=4, 5 and 6 from prototypes 0-12, so obj needs 13 entries. Both sides
    /// gain 1 money at t=7 and t=12.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
       yield return new WaitForSeconds(1f);
        InvokeRepeating("bot", 3f, 0.5f);
        yield return new WaitForSeconds(1f);
        bot_create(Random.Range(0, 13)); player_create(Random.Range(0, 13));
        yield return new WaitForSeconds(1f);
        bot_create(Random.Range(0, 13)); player_create(Random.Range(0, 13));
        yield return new WaitForSeconds(1f);
        bot_create(Random.Range(0, 13)); player_create(Random.Range(0, 13));
        yield return new WaitForSeconds(1f);
        equip[0].money += 1; equip[1].money += 1;
        yield return new WaitForSeconds(5f);
        equip[0].money += 1; equip[1].money += 1;



    }
    public void player_create(int id)
    {
        // Spawns only while team 0 has money, at a random object tagged Respawn; bot_create does
        // the same for team 1 with Finish tags.
        if (equip[0].money != 0)
        { 
            GameObject[] p = GameObject.FindGameObjectsWithTag("Respawn");
            GameObject pp = p[Random.Range(0, p.Length)];
            equip[0].money--;
            Create_unit(id, pp.transform, 0);
            easy.me.play_sound(easy.Sonnore.sonclick, transform.position);
        }
    }
    public void bot_create(int id)
    {
      if (equip[1].money != 0)
        { GameObject[] p = GameObject.FindGameObjectsWithTag("Finish");
            GameObject pp = p[Random.Range(0, p.Length)];
            equip[1].money--;
            Create_unit(id, pp.transform, 1);
        }
    }
    public void Create_unit(int id, Transform pos, int team)
    {
        GameObject unit = Instantiate(obj[id], pos.position, pos.rotation) as GameObject;
        unit.SetActive(true);
        unit.GetComponent<Basic_anim>().team = team;
        // Units of both teams join their team's basic list, which Update shows as the score and
        // dead removes from.
        unit.GetComponent<Basic_anim>().Target = equip[team].atk_pos;
        equip[team].basic.Add(unit.GetComponent<Basic_anim>());
        unit.tag = "Player";
    }

    public void dead(Basic_anim d)
    {
        // The other team gets one money for each death.
        if (d.team == 1)
         equip[0].money++;
        if (d.team == 0)
            equip[1].money++;
        equip[d.team].basic.Remove(d);
        if (equip[0].basic.Count == 0)
            easy.me.finish();
        if (equip[1].basic.Count == 0)
            easy.me.finish();
    }

    public void bot()
    {
        equip[1].atk_pos.transform.position = new Vector3(Random.Range(-100, 100), 10, Random.Range(-100,-200));
        bot_create(Random.Range(0, 13));
    }

    void Update()
    {
        equip[0].txt_score.text = equip[0].basic.Count.ToString();
        // Money is shown multiplied by 10. Input turns the camera yaw within -30 to 30 and sets
        // the field of view within 30 to 60.
        equip[0].txt_money.text = (equip[0].money*10).ToString();

        mov = Mathf.Clamp(mov + ETCInput.GetAxis("Horizontal")*Time.deltaTime*speed_cam,-30, 30);
        fial = Mathf.Clamp(fial + ETCInput.GetAxis("Vertical") * Time.deltaTime*speed_cam, 30, 60);

        Camera.main.transform.eulerAngles = new Vector3(30,mov, 0);
        Camera.main.fieldOfView = fial;

    }
}
