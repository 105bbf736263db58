using UnityEngine;

// An item's data. invo.Start renumbers id and iam to the item's place in its list.
public class Loot : MonoBehaviour
{
    public int id;
    public int iam;
    public float atk;
    public float def;
    public float mtk;
    public int price;
}
