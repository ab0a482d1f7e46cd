// Plays BepInEx and the game: starts the plug-in, builds three recipes, a local player at the
// crafting level given as the first argument and the inventory menu, then uses the menu as a
// player would and prints every recipe's costs after each step.
using System;
using System.Collections.Generic;
using System.Linq;
using MoreSkills;

// The tests use the same cast value for the crafting skill; the enum shown names only None, so the
// skill is reached by casting.
Skills.SkillType crafting = (Skills.SkillType)703;
// Cache by name, so every recipe that lists Wood or Leather gets the same ItemDrop object.
Dictionary<string, ItemDrop> items = new Dictionary<string, ItemDrop>();

// This must come first: Awake applies the patches, and only calls made after it reach the
// postfixes that capture the player, ObjectDB and menu.
new MoreSkills_Plugin().Awake();

ObjectDB objectDB = new ObjectDB();
Recipe axe = MakeRecipe("$item_axe", ("Wood", 4, 2), ("Flint", 6, 3), ("Leather", 2, 0));
Recipe spear = MakeRecipe("$item_spear", ("Wood", 10, 5), ("Iron", 4, 2), ("Leather", 2, 1));
Recipe bronze = MakeRecipe("$item_bronze", ("Copper", 2, 0), ("Tin", 1, 0));
objectDB.m_recipes.AddRange(new[] { axe, spear, bronze });
objectDB.Awake();

Player player = new Player();
// The level comes from the first argument, parsed in the current culture; with no argument it is
// 0.
player.SetSkillLevel(crafting, args.Length > 0 ? float.Parse(args[0]) : 0f);
player.SetLocalPlayer();

InventoryGui gui = new InventoryGui();
gui.Awake();

Print("start");
// Select writes the menu's selection directly, as a click on a recipe would, before the menu call
// that follows it.
Select(axe);
gui.Show();
Print("Show (axe)");
Select(spear);
gui.OnSelectedRecipe();
Print("OnSelectedRecipe (spear)");
gui.OnTabUpgradePressed();
Print("OnTabUpgradePressed");
gui.OnTabCraftPressed();
Print("OnTabCraftPressed");
gui.DoCrafting();
Print("DoCrafting");
Select(bronze);
gui.OnSelectedRecipe();
Print("OnSelectedRecipe (bronze)");
gui.Hide();
Print("Hide");

Recipe MakeRecipe(string name, params (string item, int amount, int perLevel)[] costs)
{
    return new Recipe
    {
        m_item = Item(name),
        m_resources = costs.Select(c => new Piece.Requirement { m_resItem = Item(c.item), m_amount = c.amount, m_amountPerLevel = c.perLevel }).ToArray()
    };
}

ItemDrop Item(string name)
{
    if (!items.TryGetValue(name, out ItemDrop item))
    {
        item = new ItemDrop();
        item.m_itemData.m_shared.m_name = name;
        items[name] = item;
    }
    return item;
}

void Select(Recipe recipe)
{
    gui.m_selectedRecipe = new KeyValuePair<Recipe, ItemDrop.ItemData>(recipe, recipe.m_item.m_itemData);
}

void Print(string step)
{
    // Each requirement prints as item amount+perLevel, read straight from the recipes after each
    // step.
    Console.WriteLine($"{step}: crafting level {player.GetSkillLevel(crafting):0.##}");
    foreach (Recipe recipe in objectDB.m_recipes)
    {
        Console.WriteLine($"  {recipe.m_item.m_itemData.m_shared.m_name}: " + string.Join(", ", recipe.m_resources.Select(r => $"{r.m_resItem.m_itemData.m_shared.m_name} {r.m_amount}+{r.m_amountPerLevel}")));
    }
}
