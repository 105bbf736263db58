using UnityEngine;

// Sound, drag input and the end of a match.
public class easy : MonoBehaviour
{
    public static easy me;
    public enum Sonnore { sonclick }
    public AudioClip[] sounds;
    // How far the mouse moved this frame while its button is held, else zero.
    public Vector2 Drag_vector;
    public Vector3 last_mouse;

    void Awake()
    {
        me = this;
    }

    void Update()
    {
        Drag_vector = Input.GetMouseButton(0) ? Input.mousePosition - last_mouse : Vector3.zero;
        last_mouse = Input.mousePosition;
    }

    public void play_sound(Sonnore son, Vector3 pos)
    {
        AudioSource.PlayClipAtPoint(sounds[(int)son], pos);
    }

    /// <summary>
    /// The match is over: the inventory drops one loot when it next opens.
    /// </summary>
    public void finish()
    {
        GameManager.me.fakeloot++;
        GameManager.me.StartCoroutine("saveProgress");
        Application.LoadLevel("Menu");
    }

    public void invo_quit()
    {
        play_sound(Sonnore.sonclick, transform.position);
    }
}
