/*
 * Records, through Harmony postfixes, the last Player whose SetLocalPlayer ran and the last
 * ObjectDB and InventoryGui whose Awake ran, in static fields that other code reads. Each field is
 * null until its method has run once, and each later call replaces the earlier object.
 */
using HarmonyLib;

namespace MoreSkills.Utility
{
    /// <summary>
    /// The game's local player, ObjectDB and InventoryGui, captured as the game creates them.
    /// </summary>
    internal class MoreSkills_Instances
    {
        public static Player _player;

        public static ObjectDB _objectDB;

        public static InventoryGui _inventoryGui;

        [HarmonyPatch(typeof(Player), "SetLocalPlayer")]
        public static class Instances_Player
        {
            /// <summary>
            /// Harmony runs a postfix after the original method and fills the parameter named
            /// __instance with the object the method ran on.
            /// </summary>
            public static void Postfix(Player __instance)
            {
                _player = __instance;
            }
        }

        [HarmonyPatch(typeof(ObjectDB), "Awake")]
        public static class Instances_ObjectDB
        {
            public static void Postfix(ObjectDB __instance)
            {
                _objectDB = __instance;
            }
        }

        [HarmonyPatch(typeof(InventoryGui), "Awake")]
        public static class Instances_InventoryGui
        {
            public static void Postfix(InventoryGui __instance)
            {
                _inventoryGui = __instance;
            }
        }
    }
}
