/*
 * Gathers, once at start, the scene objects that serve as numbered way points and as seats. For
 * each seat it keeps an owner number in a parallel int array, with -1 meaning free. Start walks
 * fixed scene paths, keeping way points by the number in their name and seats by name matching.
 * Each frame, Update frees any seat whose owner is gone or no longer sitting. This class only ever
 * writes -1 into the owner arrays.
 */
using System.Collections.Generic;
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
            // The array starts empty and grows to the highest number seen plus one, so way0 and
            // way3 give length 4 with slots 1 and 2 left null; a repeated number keeps the last
            // object found.
            wayPoints = new GameObject[0];
            foreach (GameObject g in Under("/WayPoint"))
            {
                int n;
                // The check is case-sensitive, so the root "WayPoint" is skipped, and a name like
                // "wayA" fails TryParse and is ignored.
                if (g.name.StartsWith("way") && int.TryParse(g.name.Substring(3), out n))
                {
                    if (n >= wayPoints.Length)
                    {
                        System.Array.Resize(ref wayPoints, n + 1);
                    }
                    wayPoints[n] = g;
                }
            }

            List<GameObject> toilets = new List<GameObject>();
            foreach (GameObject g in Under("/School/Toilet"))
            {
                if (g.name == "wct" || g.name == "toilet02")
                {
                    toilets.Add(g);
                }
            }
            mensToilets = toilets.ToArray();
            libChairs = Chairs("/School/Library");
            CouncilChairs = Chairs("/School/Council");
            SeaChairs = Chairs("/Beach");
            // The owner arrays are built after the seat arrays, so each has the same length and
            // index i refers to the same seat.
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

        /// <summary>
        /// Returns the object at path together with all its descendants, inactive ones included; if
        /// Find returns null this throws.
        /// </summary>
        static GameObject[] Under(string path)
        {
            Transform[] ts = GameObject.Find(path).GetComponentsInChildren<Transform>(true);
            GameObject[] obs = new GameObject[ts.Length];
            for (int i = 0; i < ts.Length; i++)
            {
                obs[i] = ts[i].gameObject;
            }
            return obs;
        }

        static GameObject[] Chairs(string path)
        {
            List<GameObject> chairs = new List<GameObject>();
            foreach (GameObject g in Under(path))
            {
                // "chair" matches in any letter case, but "Bench" must match exactly.
                if (g.name.ToLower().Contains("chair") || g.name == "Bench")
                {
                    chairs.Add(g);
                }
            }
            return chairs.ToArray();
        }

        static int[] Free(GameObject[] seats)
        {
            int[] own = new int[seats.Length];
            for (int i = 0; i < own.Length; i++)
            {
                own[i] = -1;
            }
            return own;
        }

        static void Release(int[] own)
        {
            for (int i = 0; i < own.Length; i++)
            {
                if (own[i] == -1)
                {
                    continue;
                }
                // The owner value is used as an index into Main.Characters, and a null entry
                // counts as not sitting.
                Character c = Main.Characters[own[i]];
                if (c == null || !c.isSitdown)
                {
                    own[i] = -1;
                }
            }
        }
    }
}
