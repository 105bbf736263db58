/*
 * Each frame a unit finds the nearest unit within range in the other team's list, moba.me.equip[1
 * - team]. If one is found, it plays atk and drains power per second from that unit's life,
 * reporting it to moba.me.dead and destroying it at zero. Otherwise it plays run and moves toward
 * Target.
 */
using System.Linq;
using UnityEngine;

// A unit of the battle: it hits the nearest enemy in range, else runs to its Target.
public class Basic_anim : MonoBehaviour
{
    public int team;
    public GameObject Target;
    public float life;
    public float speed;
    public float power;
    public float range;

    void Update()
    {
        Basic_anim enemy = moba.me.equip[1 - team].basic
            .Where(x => Vector3.Distance(x.transform.position, transform.position) <= range)
            .OrderBy(x => Vector3.Distance(x.transform.position, transform.position)).FirstOrDefault();
        if (enemy != null)
        {
            GetComponent<Animator>().Play("atk");
            enemy.life -= power * Time.deltaTime;
            if (enemy.life <= 0)
            {
                moba.me.dead(enemy);
                Destroy(enemy.gameObject);
            }
        }
        else
        {
            GetComponent<Animator>().Play("run");
            transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, speed * Time.deltaTime);
        }
    }
}
