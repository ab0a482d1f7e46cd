/*
 * Binds the five crafting settings under the Crafting section of the plug-in's config file, each
 * with its default and description, then applies every Harmony patch class in this assembly under
 * the plug-in's GUID. The settings are bound before PatchAll, so they are set before any patched
 * method can run.
 */
using BepInEx;
using HarmonyLib;
using MoreSkills.Config;

namespace MoreSkills
{
    /// <summary>
    /// The plug-in that BepInEx loads: binds the settings and applies every Harmony patch.
    /// </summary>
    [BepInPlugin(GUID, "MoreSkills Crafting", "1.0.0")]
    public class MoreSkills_Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Names both the Harmony instance and, through BepInPlugin, the cfg file that the tests
        /// write before starting the plug-in.
        /// </summary>
        public const string GUID = "MoreSkills.Crafting";

        public void Awake()
        {
            MoreSkills_Config.EnableCraftingSkill = Config.Bind("Crafting", "EnableCraftingSkill", true, "Scale recipe costs by the crafting level and raise the skill when crafting.");
            MoreSkills_Config.CraftingMiddleLevel = Config.Bind("Crafting", "CraftingMiddleLevel", 50f, "The level at which recipe costs are unchanged.");
            MoreSkills_Config.CraftingLevelMultiplier = Config.Bind("Crafting", "CraftingLevelMultiplier", 2f, "The cost multiplier at level 0, falling to 1 at the middle level.");
            MoreSkills_Config.CraftingLevelDivider = Config.Bind("Crafting", "CraftingLevelDivider", 2f, "The cost divider at level 100, rising from 1 at the middle level.");
            MoreSkills_Config.CraftingSkillIncreaseMultiplier = Config.Bind("Crafting", "CraftingSkillIncreaseMultiplier", 1.5f, "The skill gain per craft is the materials used times this, divided by 10.");
            new Harmony(GUID).PatchAll();
        }
    }
}
