/*
 * Makes this object do a single DOTween jump to move_to, rising hauteur units, over durer seconds,
 * then destroys the object once that time has passed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class mijump : MonoBehaviour {

    public Vector3 move_to;
    public float durer;
    public float hauteur = 5;
    // Use this for initialization
    IEnumerator Start()
    {
        DOTween.Init();
        Sequence jump = DOTween.Sequence();
        jump.Append(transform.DOJump(move_to, hauteur, 1, durer, false));
        jump.SetLoops(0);
        jump.Play();
        yield return new WaitForSeconds(durer);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
