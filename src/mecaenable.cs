/*
 * Eases value toward 1 while the Animator's base-layer state is named atk, and back toward 0
 * otherwise, at 3 units per second, so a full swing takes a third of a second.
 */
using UnityEngine;

public class mecaenable : MonoBehaviour {

    public MonoBehaviour mono;
    public Animator meca;
    public string str;
    public float value;
	// Use this for initialization
	void Start () {
        meca = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

        int ii = meca.GetCurrentAnimatorStateInfo(0).shortNameHash;
            if (ii == Animator.StringToHash("atk"))
                value = Mathf.MoveTowards(value, 1, Time.deltaTime * 3);
            else
               value = Mathf.MoveTowards(value, 0, Time.deltaTime*3);
        
	}
}
