/*
 * Scrubs the legacy Animation clip "cam" by hand each frame: x follows the horizontal drag, with
 * 100 units covering the whole clip, eases toward the middle when there is no drag, and sets the
 * clip time while its speed stays 0.
 */
using UnityEngine;
using DG.Tweening;
public class move_cam : MonoBehaviour {



    public Animator meca;
    public Animation anime;
	public float x;
	public float y;
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {


        anime["cam"].speed = 0;
        if (easy.me.Drag_vector.x == 0)
			x = Mathf.Lerp(x, 0.5f, Time.deltaTime/5);
		else
			x = Mathf.Clamp(x + easy.me.Drag_vector.x/100, 0, 1);


        anime["cam"].time = Mathf.Clamp(x, 0, 1);
        anime.Play("cam");
    }
}
