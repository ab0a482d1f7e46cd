/*
 * Runs the crafting feature through the patched InventoryGui, ObjectDB and Player methods and
 * checks each recipe's costs and the crafting level after each call. Each test gets new game
 * objects and recipes from the constructor, whose SetLocalPlayer and Awake calls leave the
 * captured instances pointing at them, with the player at level 25. The patches, the config
 * entries, the captured instances and MoreSkills_Crafting's static fields are shared by all tests,
 * so parallel runs are off, the constructor clears those fields, and tests that change a setting
 * put it back in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using MoreSkills.Config;
using MoreSkills.ModSkills;
using MoreSkills.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoreSkills.Tests
{
    /// <summary>
    /// Drives the stand-in game as the example does, through the plugin started once per process
    /// as BepInEx starts it, with CraftingLevelDivider = 3 in the cfg file.
    /// </summary>
    public class CraftingTests
    {
        /// <summary>
        /// The same cast value that the example uses for the crafting skill.
        /// </summary>
        private static readonly Skills.SkillType Crafting = (Skills.SkillType)703;

        /// <summary>
        /// Cache by name, so recipes naming the same item share one ItemDrop; that is how the
        /// second axe recipe in the Hide test gets the same m_item as axe.
        /// </summary>
        private readonly Dictionary<string, ItemDrop> items = new Dictionary<string, ItemDrop>();

        private readonly ObjectDB objectDB = new ObjectDB();

        private readonly Player player = new Player();

        private readonly InventoryGui gui = new InventoryGui();

        private readonly Recipe axe;

        private readonly Recipe spear;

        private readonly Recipe bronze;

        /// <summary>
        /// Runs once before the first test. The cfg file has to exist before new
        /// MoreSkills_Plugin(), because the stub base constructor reads it there.
        /// </summary>
        static CraftingTests()
        {
            Directory.CreateDirectory(Path.Combine("BepInEx", "config"));
            // The path is relative to the working folder; only the divider is set, so the other
            // four settings keep their defaults.
            File.WriteAllText(Path.Combine("BepInEx", "config", MoreSkills_Plugin.GUID + ".cfg"), "[Crafting]\nCraftingLevelDivider = 3\n");
            new MoreSkills_Plugin().Awake();
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts from base costs and its
        /// own objects.
        /// </summary>
        public CraftingTests()
        {
            // Each test starts with no override held in the crafting skill's static slots.
            foreach (FieldInfo field in typeof(MoreSkills_Crafting).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral))
            {
                // IsLiteral leaves out const fields, which cannot be set; every other public
                // static field is set back to null so nothing from an earlier test carries over.
                field.SetValue(null, null);
            }
            axe = MakeRecipe("$item_axe", ("Wood", 4, 2), ("Flint", 6, 3), ("Leather", 2, 0));
            spear = MakeRecipe("$item_spear", ("Wood", 10, 5), ("Iron", 4, 2), ("Leather", 2, 1));
            bronze = MakeRecipe("$item_bronze", ("Copper", 2, 0), ("Tin", 1, 0));
            objectDB.m_recipes.AddRange(new[] { axe, spear, bronze });
            objectDB.Awake();
            // At level 25, with middle level 50 and multiplier 2, the tests expect costs times 1.5
            // (halfway from 2 to 1), truncated.
            player.SetSkillLevel(Crafting, 25f);
            player.SetLocalPlayer();
            gui.Awake();
        }

        private Recipe MakeRecipe(string name, params (string item, int amount, int perLevel)[] costs)
        {
            return new Recipe
            {
                m_item = Item(name),
                m_resources = costs.Select(c => new Piece.Requirement { m_resItem = Item(c.item), m_amount = c.amount, m_amountPerLevel = c.perLevel }).ToArray()
            };
        }

        private ItemDrop Item(string name)
        {
            if (!items.TryGetValue(name, out ItemDrop item))
            {
                item = new ItemDrop();
                item.m_itemData.m_shared.m_name = name;
                items[name] = item;
            }
            return item;
        }

        /// <summary>
        /// Sets the selection directly, as a click on a recipe in the menu would.
        /// </summary>
        private void Select(Recipe recipe)
        {
            gui.m_selectedRecipe = new KeyValuePair<Recipe, ItemDrop.ItemData>(recipe, recipe.m_item.m_itemData);
        }

        private static string Costs(Recipe recipe)
        {
            // Null requirements are skipped so the null put into axe in one test can be printed;
            // each entry shows as m_amount+m_amountPerLevel.
            return string.Join(", ", recipe.m_resources.Where(r => r != null).Select(r => $"{r.m_amount}+{r.m_amountPerLevel}"));
        }

        [Fact]
        public void Start_BindsSettingsAppliesPatchesAndCapturesInstances()
        {
            Assert.True(MoreSkills_Config.EnableCraftingSkill.Value);
            Assert.Equal(50f, MoreSkills_Config.CraftingMiddleLevel.Value);
            Assert.Equal(2f, MoreSkills_Config.CraftingLevelMultiplier.Value);
            Assert.Equal(3f, MoreSkills_Config.CraftingLevelDivider.Value);
            Assert.Equal(1.5f, MoreSkills_Config.CraftingSkillIncreaseMultiplier.Value);
            // GetAllPatchedMethods lists every method patched in the process, so matching these
            // nine names also shows that no other method was patched.
            string[] patched = Harmony.GetAllPatchedMethods().Select(m => m.DeclaringType.Name + "." + m.Name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "InventoryGui.Awake", "InventoryGui.DoCrafting", "InventoryGui.Hide", "InventoryGui.OnSelectedRecipe", "InventoryGui.OnTabCraftPressed", "InventoryGui.OnTabUpgradePressed", "InventoryGui.Show", "ObjectDB.Awake", "Player.SetLocalPlayer" }, patched);
            Assert.Same(player, MoreSkills_Instances._player);
            Assert.Same(objectDB, MoreSkills_Instances._objectDB);
            Assert.Same(gui, MoreSkills_Instances._inventoryGui);
        }

        [Fact]
        public void Show_ScalesTheSelectedRecipeBelowTheMidpoint()
        {
            Select(axe);
            gui.Show();
            // At factor 1.5, 4+2 becomes 6+3, 6+3 becomes 9+4 (4.5 truncated) and 2+0 becomes 3+0;
            // spear is not selected and keeps its costs.
            Assert.Equal("6+3, 9+4, 3+0", Costs(axe));
            Assert.Equal("10+5, 4+2, 2+1", Costs(spear));
        }

        [Fact]
        public void Hide_WritesTheSavedCostsBack()
        {
            // A second recipe for the same item is scaled with the first and restored with it.
            Recipe axeOfIron = MakeRecipe("$item_axe", ("Iron", 4, 2));
            objectDB.m_recipes.Add(axeOfIron);
            Select(axe);
            gui.Show();
            // Iron 4+2 is scaled by 1.5 like axe, since both recipes have the same m_item.
            Assert.Equal("6+3", Costs(axeOfIron));
            gui.Hide();
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
            Assert.Equal("4+2", Costs(axeOfIron));
        }

        [Fact]
        public void OnSelectedRecipe_RestoresThePreviousRecipeThenScalesTheNewOne()
        {
            Recipe axeOfIron = MakeRecipe("$item_axe", ("Iron", 4, 2));
            objectDB.m_recipes.Add(axeOfIron);
            Select(axe);
            gui.Show();
            Select(spear);
            gui.OnSelectedRecipe();
            // Choosing spear puts both axe recipes back and scales spear: 10+5 to 15+7, 4+2 to
            // 6+3, 2+1 to 3+1.
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
            Assert.Equal("4+2", Costs(axeOfIron));
            Assert.Equal("15+7, 6+3, 3+1", Costs(spear));
        }

        [Fact]
        public void TabSwitches_RestoreThenRescaleWithoutCompounding()
        {
            Select(axe);
            gui.Show();
            Select(spear);
            gui.OnTabUpgradePressed();
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
            Assert.Equal("15+7, 6+3, 3+1", Costs(spear));
            // Spear stays 15+7 rather than 22+10 (15 × 1.5 and 7 × 1.5, truncated), so the scaling
            // starts again from the base costs, not from the scaled ones.
            gui.OnTabCraftPressed();
            Assert.Equal("15+7, 6+3, 3+1", Costs(spear));
        }

        [Fact]
        public void DoCrafting_RaisesTheSkillFromTheScaledCostsAndKeepsThemScaled()
        {
            Select(axe);
            gui.Show();
            gui.DoCrafting();
            // (6 + 3 + 9 + 4 + 3 + 0) × 1.5 / 10 = 3.75
            Assert.Equal(28.75, player.GetSkillLevel(Crafting), 3);
            // Crafting leaves the costs as Show scaled them.
            Assert.Equal("6+3, 9+4, 3+0", Costs(axe));
        }

        [Fact]
        public void Settings_DisableTheSkillOrShapeTheCurve()
        {
            try
            {
                MoreSkills_Config.EnableCraftingSkill.Value = false;
                Select(axe);
                gui.Show();
                gui.DoCrafting();
                // While disabled, Show changes no cost and crafting raises no skill.
                Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
                Assert.Equal(25f, player.GetSkillLevel(Crafting));
                MoreSkills_Config.EnableCraftingSkill.Value = true;
                MoreSkills_Config.CraftingLevelMultiplier.Value = 3f;
                gui.Show();
                // Multiplier 3 at level 25 gives factor 2, halfway from 3 to 1: 4+2 to 8+4, 6+3 to
                // 12+6, 2+0 to 4+0.
                Assert.Equal("8+4, 12+6, 4+0", Costs(axe));
            }
            finally
            {
                // The settings are static and shared, so they go back to their defaults even when
                // an assert fails.
                MoreSkills_Config.EnableCraftingSkill.Value = true;
                MoreSkills_Config.CraftingLevelMultiplier.Value = 2f;
            }
        }

        /// <summary>
        /// At level 100 with divider 3: 4 to 1, 2 to 0.67 but shown as 1, 6 to 2, 3 to 1, 2 to 1,
        /// while 0 stays 0; at level 50 the costs are unchanged, and Hide restores the base costs
        /// in both cases.
        /// </summary>
        [Theory]
        [InlineData(100f, "1+1, 2+1, 1+0")]
        [InlineData(50f, "4+2, 6+3, 2+0")]
        public void AboveAndAtTheMidpoint_DivideTruncateNeverUnderOneOrKeepTheCosts(float level, string shown)
        {
            player.SetSkillLevel(Crafting, level);
            Select(axe);
            gui.Show();
            Assert.Equal(shown, Costs(axe));
            gui.Hide();
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
        }

        [Fact]
        public void Bronze_IsNeverRescaledButGivesSkillAndSelectingItRestoresThePreviousRecipe()
        {
            // Bronze stays 2+0, 1+0 at level 25 while choosing it puts spear back; crafting it
            // gives (2 + 0 + 1 + 0) × 1.5 / 10 = 0.45, hence 25.45.
            Select(spear);
            gui.Show();
            Select(bronze);
            gui.OnSelectedRecipe();
            Assert.Equal("10+5, 4+2, 2+1", Costs(spear));
            Assert.Equal("2+0, 1+0", Costs(bronze));
            gui.DoCrafting();
            Assert.Equal(25.45, player.GetSkillLevel(Crafting), 3);
            Assert.Equal("2+0, 1+0", Costs(bronze));
        }

        [Theory]
        [InlineData(0f, -10f)]
        [InlineData(100f, 110f)]
        public void MidpointOfZeroOrHundred_StopsBeforeAnythingIsTouched(float middle, float level)
        {
            try
            {
                // A middle level of 0 or 100 with a level beyond it: the costs stay and
                // OverriddenItem keeps the null the constructor gave it.
                MoreSkills_Config.CraftingMiddleLevel.Value = middle;
                player.SetSkillLevel(Crafting, level);
                Select(axe);
                gui.Show();
                Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
                Assert.Null(MoreSkills_Crafting.OverriddenItem);
            }
            finally
            {
                MoreSkills_Config.CraftingMiddleLevel.Value = 50f;
            }
        }

        [Fact]
        public void NullRequirementsAndRecipesWithoutAnItem_ArePassedOver()
        {
            // A null recipe, a recipe with no m_item and a null first requirement in axe are
            // passed over: axe still becomes 6+3, 9+4, 3+0 and Hide restores it.
            objectDB.m_recipes.Insert(0, null);
            objectDB.m_recipes.Insert(1, new Recipe());
            axe.m_resources = new[] { null, axe.m_resources[0], axe.m_resources[1], axe.m_resources[2] };
            Select(axe);
            gui.Show();
            Assert.Equal("6+3, 9+4, 3+0", Costs(axe));
            gui.Hide();
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
        }

        [Fact]
        public void RequirementWithNoAmount_TakesNoSlot()
        {
            // Resin 0+0 stays 0+0, and each 3+2 after it becomes 4+3 (4.5 and 3 at factor 1.5), so
            // all four later requirements are scaled.
            Recipe shield = MakeRecipe("$item_shield", ("Resin", 0, 0), ("Wood", 3, 2), ("Flint", 3, 2), ("Iron", 3, 2), ("Tin", 3, 2));
            objectDB.m_recipes.Add(shield);
            Select(shield);
            gui.Show();
            Assert.Equal("0+0, 4+3, 4+3, 4+3, 4+3", Costs(shield));
        }

        [Fact]
        public void CostsComeBackWhole_AfterARecipeWithNoPerLevelCostWasScaled()
        {
            // Axe is scaled and then put back, spear is scaled on selection and again on the craft
            // tab, and Hide must bring both back to their base costs.
            Select(axe);
            gui.Show();
            Select(spear);
            gui.OnSelectedRecipe();
            gui.OnTabCraftPressed();
            gui.Hide();
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
            Assert.Equal("10+5, 4+2, 2+1", Costs(spear));
        }

        [Fact]
        public void WithoutALocalPlayer_NothingHappens()
        {
            // This is cleared after the constructor captured the player, so the patched methods
            // run with no local player and costs and level 25 stay as they were.
            MoreSkills_Instances._player = null;
            Select(axe);
            gui.Show();
            gui.DoCrafting();
            Assert.Equal("4+2, 6+3, 2+0", Costs(axe));
            Assert.Equal(25f, player.GetSkillLevel(Crafting));
        }

        [Fact]
        public void HideWithNoShowBeforeIt_DoesNothing()
        {
            Select(axe);
            gui.OnSelectedRecipe();
            // OnSelectedRecipe with no Show before it still scales axe, and this test expects the
            // following Hide to leave it scaled.
            gui.Hide();
            Assert.Equal("6+3, 9+4, 3+0", Costs(axe));
        }
    }
}
