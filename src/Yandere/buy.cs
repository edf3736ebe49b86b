/*
 * Holds the name, price and number of one purchasable thing, plus static name lists that sort
 * items into foods, weapons and other items; Start and Update are empty.
 */
using UnityEngine;
namespace Yandere
{
    public class buy : MonoBehaviour
    {
        public string itemName;
        public int price;
        public int no;
        /// <summary>
        /// Static arrays, so every buy instance and any other code share one copy of each list.
        /// </summary>
        public static string[] foods = new string[] {
            "Cola","water_bottle","Cake","Donuts","Hambuger","HamEgg","IceCream","Milk","Waffle","conserv","fish","Cauldron","Pumpkin","medicine"
        };
        public static string[] weapons = new string[] {
        "Sword","chair","Knife","Axe","Bat","tacticKnife","katana",
        "M4_Rifle","Pistol","Broom","Rock","Neko01","Neko02","lowball",
        "Lighter","Mine","BigMine","TimeBomb","BigTimeBomb","RocketLauncher","trashbox","syringe","Anbumask","shield",
         "cart"
        };
        public static string[] items = new string[] { "vaulting horse", "item" };
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
