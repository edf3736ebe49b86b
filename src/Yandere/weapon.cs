using UnityEngine;
namespace Yandere
{
    /// <summary>A gun's ammunition: bullets loaded, spare magazines and bullets per magazine.</summary>
    public class weapon : MonoBehaviour
    {
        public int bullets;
        public int magazine;
        public int maxBullets;
    }
}
