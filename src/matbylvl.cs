using UnityEngine;

public class matbylvl : MonoBehaviour {

    public Material[] mat;
    public bool bylvl;
    public int plus;
    public int onmat;
    void Start () 
    {
        Material[] materials = gameObject.GetComponent<Renderer>().materials;
        // With bylvl set, materials cycle with the level. Level 7, plus 1 and 3 materials gives
        // index 2.
        if (bylvl)
            materials[onmat] = mat[(GameManager.me.inlevel+plus)%mat.Length];
        else
            materials[onmat] = mat[UnityEngine.Random.Range(0,mat.Length)];

        // The edited array must be assigned back, because materials returns a copy.
        gameObject.GetComponent<Renderer>().materials = materials;
    }

    public static void ShuffleArray<T>(T[] arr)
    {
        for (int i = arr.Length - 1; i > 0; i--)
        {
            // The upper bound is exclusive, so i + 1 lets r equal i and an element stay where it
            // is.
            int r = UnityEngine.Random.Range(0, i + 1);
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
