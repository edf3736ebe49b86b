using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// On a patch of gravel: flag is true while a hole is dug there.
    /// </summary>
    public class suna : MonoBehaviour
    {
        public bool flag;
    }
}
