using UnityEngine;
namespace Yandere
{
    /// <summary>A syringe: empty until it sucks a medicine, then that medicine's name and number.</summary>
    public class Syringe : MonoBehaviour
    {
        public bool empty = true;
        public string mname = string.Empty;
        public int no;
    }
}
