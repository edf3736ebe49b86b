using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// On a chair: the characterNo of who sits on it, -1 while it is free.
    /// </summary>
    public class chair : MonoBehaviour
    {
        public int reserveNo = -1;
    }
}
