using UnityEngine;

// A card: shows its loot in a zone and can be dragged to another.
public class Item : MonoBehaviour
{
    public Loot loot;
    public bool only_img;
    public bool result_craft;

    public int iam
    {
        get { return loot.iam; }
    }
}
