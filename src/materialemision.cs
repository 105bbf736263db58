/*
 * Pulses a yellow emission on this object's own material instance, rising from black to full
 * yellow and back over a two-second cycle.
 */
using UnityEngine;

public class materialemision : MonoBehaviour {

    public Material mat;
	void Start () {
        mat = gameObject.GetComponent<MeshRenderer>().material;
	}
	
	void Update () {
        float emission = Mathf.PingPong(Time.time, 1.0f);
        Color baseColor = Color.yellow;
        Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);

        mat.SetColor("_EmissionColor", finalColor);
	}
}
