using System.Linq;
using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// The scene's numbered way points and the seats characters take, each with who sits there
    /// (a characterNo, -1 when free). Filled from the scene in Start:
    /// wayPoints[n] is /WayPoint/way{n}; mensToilets are the "wct" and "toilet02" under
    /// /School/Toilet; libChairs, CouncilChairs and SeaChairs are the objects named "*chair*"
    /// under /School/Library, /School/Council and /Beach (with the beach's "Bench").
    /// </summary>
    public class Main2 : MonoBehaviour
    {
        public GameObject[] wayPoints;
        public GameObject[] mensToilets;
        public int[] mensToiletsOwn;
        public GameObject[] libChairs;
        public int[] libChairsOwn;
        public GameObject[] CouncilChairs;
        public int[] CouncilChairsOwn;
        public GameObject[] SeaChairs;
        public int[] SeaChairsOwn;

        void Start()
        {
            wayPoints = new GameObject[0];
            foreach (GameObject g in Under("/WayPoint"))
            {
                int n;
                if (g.name.StartsWith("way") && int.TryParse(g.name.Substring(3), out n))
                {
                    if (n >= wayPoints.Length)
                    {
                        System.Array.Resize(ref wayPoints, n + 1);
                    }
                    wayPoints[n] = g;
                }
            }

            mensToilets = Under("/School/Toilet").Where(g => g.name == "wct" || g.name == "toilet02").ToArray();
            libChairs = Chairs("/School/Library");
            CouncilChairs = Chairs("/School/Council");
            SeaChairs = Chairs("/Beach");
            mensToiletsOwn = Free(mensToilets);
            libChairsOwn = Free(libChairs);
            CouncilChairsOwn = Free(CouncilChairs);
            SeaChairsOwn = Free(SeaChairs);
        }

        // A seat is free again once its owner no longer sits.
        void Update()
        {
            Release(mensToiletsOwn);
            Release(libChairsOwn);
            Release(CouncilChairsOwn);
            Release(SeaChairsOwn);
        }

        static GameObject[] Under(string path)
        {
            return GameObject.Find(path).GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
        }

        static GameObject[] Chairs(string path)
        {
            return Under(path).Where(g => g.name.ToLower().Contains("chair") || g.name == "Bench").ToArray();
        }

        static int[] Free(GameObject[] seats)
        {
            return Enumerable.Repeat(-1, seats.Length).ToArray();
        }

        static void Release(int[] own)
        {
            for (int i = 0; i < own.Length; i++)
            {
                if (own[i] == -1)
                {
                    continue;
                }
                Character c = Main.Characters[own[i]];
                if (c == null || !c.isSitdown)
                {
                    own[i] = -1;
                }
            }
        }
    }
}
