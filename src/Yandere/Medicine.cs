using UnityEngine;
namespace Yandere
{
    /// <summary>A medicine bottle: its number (as the vending machine's) and whether it is used up.</summary>
    public class Medicine : MonoBehaviour
    {
        public new string name;  // the display name (Poison ...), not the object's
        public int no;
        public bool empty;
    }
}
