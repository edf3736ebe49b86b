using UnityEngine;
namespace Yandere
{
    /// <summary>A medicine bottle: its number (as the vending machine's) and whether it is used up.</summary>
    public class Medicine : MonoBehaviour
    {
        // The shown name ("Poison"...); the bottle object stays "medicine".
        public new string name;
        public int no;
        public bool empty;
    }
}
