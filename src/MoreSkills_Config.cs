using BepInEx.Configuration;

namespace MoreSkills.Config
{
    /// <summary>
    /// The crafting skill's settings, bound from the cfg file by the plugin's Awake.
    /// </summary>
    internal class MoreSkills_Config
    {
        public static ConfigEntry<bool> EnableCraftingSkill;

        public static ConfigEntry<float> CraftingMiddleLevel;

        public static ConfigEntry<float> CraftingLevelMultiplier;

        public static ConfigEntry<float> CraftingLevelDivider;

        public static ConfigEntry<float> CraftingSkillIncreaseMultiplier;
    }
}
