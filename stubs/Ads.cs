// Stand-in for the game's ad services (Unity Ads and AdMob scripts): plain, nothing is called on
// them, so no ad is shown and nothing counts as paid.
using UnityEngine;

public class UnityAdsScript : MonoBehaviour { }

public class AdMob : MonoBehaviour { }
