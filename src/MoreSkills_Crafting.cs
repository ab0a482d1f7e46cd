/*
 * Scales the resource costs of the recipe selected in the inventory crafting GUI by the player's
 * crafting skill level, and raises that skill after each craft. Harmony postfixes on InventoryGui
 * do the work. Below a configured middle level each cost is multiplied by a factor that falls
 * toward 1, above it each cost is divided by a divisor that grows from 1, and at the midpoint it
 * is kept. Up to four m_amount and four m_amountPerLevel originals sit in shared static slots,
 * together with OverriddenItem. Hide, recipe selection, tab presses and crafting each first
 * restore the recorded recipe from those slots, and all but Hide then rescale the current
 * selection.
 */
using HarmonyLib;
using MoreSkills.Config;
using UnityEngine;
using MoreSkills.Utility;

namespace MoreSkills.ModSkills
{
    /// <summary>
    /// All state is static, so one set of slots is shared by every patch class below. The patches
    /// take no Harmony arguments; they reach the GUI, the player and the object database through
    /// MoreSkills_Instances, so they act on whatever those fields hold when the postfix runs.
    /// </summary>
    internal class MoreSkills_Crafting
    {
        /// <summary>
        /// The integer 703 cast to Skills.SkillType. Every GetSkillFactor and RaiseSkill call in
        /// this class uses it, so changing it changes both the skill whose level drives the scaling
        /// and the skill that gains experience.
        /// </summary>
        public const Skills.SkillType CraftingSkill = (Skills.SkillType)703;

        /// <summary>
        /// OverriddenItem is the item of the recipe whose requirements currently hold overridden
        /// costs. It is null when nothing is overridden, and then no restore pass matches any recipe.
        /// </summary>
        public static ItemDrop OverriddenItem;

        /// <summary>
        /// ResourceItem1–ResourceItem4 hold the resource item of the requirement whose m_amount sits
        /// in slot 1–4. Null marks the slot as free.
        /// </summary>
        public static ItemDrop ResourceItem1;

        /// <summary>
        /// Slot 2 is claimed only when slot 1 is already held, because the claim checks run as an
        /// else-if chain from slot 1 to slot 4; a requirement never skips a free lower slot.
        /// </summary>
        public static ItemDrop ResourceItem2;

        /// <summary>
        /// Slot 3 needs slots 1 and 2 held. In a pass that starts with all slots free, that makes
        /// it the third requirement with a nonzero m_amount.
        /// </summary>
        public static ItemDrop ResourceItem3;

        /// <summary>
        /// Slot 4 is the last m_amount slot. A fifth requirement with a nonzero amount finds no
        /// free slot, so its m_amount is neither scaled nor saved.
        /// </summary>
        public static ItemDrop ResourceItem4;

        /// <summary>
        /// ResourceItemPerLevel1–ResourceItemPerLevel4 hold the resource item for per-level slots 1–4.
        /// These are kept apart from the m_amount slots.
        /// </summary>
        public static ItemDrop ResourceItemPerLevel1;

        /// <summary>
        /// The per-level slots have their own else-if chain, which runs after the m_amount chain
        /// for the same requirement. One requirement can therefore hold, say, m_amount slot 2 and
        /// per-level slot 1 at once, when the requirement before it had no per-level cost.
        /// </summary>
        public static ItemDrop ResourceItemPerLevel2;

        /// <summary>
        /// Per-level slot 3 needs per-level slots 1 and 2 held, following the same ordering rule as
        /// the m_amount slots.
        /// </summary>
        public static ItemDrop ResourceItemPerLevel3;

        /// <summary>
        /// Per-level slot 4 is the last; a fifth requirement with a nonzero m_amountPerLevel keeps
        /// its per-level cost unchanged.
        /// </summary>
        public static ItemDrop ResourceItemPerLevel4;

        /// <summary>
        /// OriginalAmount1–OriginalAmount4 hold the unscaled m_amount saved for slot 1–4. Restore
        /// writes it back and then zeroes it.
        /// </summary>
        public static int OriginalAmount1;

        /// <summary>
        /// Saved together with ResourceItem2 in the same claim, so the restore passes can trust
        /// that a non-null ResourceItem2 has its matching original here.
        /// </summary>
        public static int OriginalAmount2;

        /// <summary>
        /// Written only when ResourceItem3 is claimed and reset to 0 when that slot is restored.
        /// </summary>
        public static int OriginalAmount3;

        /// <summary>
        /// Paired with ResourceItem4; the restore writes this back only while ResourceItem4 matches
        /// a requirement's resource item.
        /// </summary>
        public static int OriginalAmount4;

        /// <summary>
        /// OriginalAmountPerLevel1–OriginalAmountPerLevel4 hold the unscaled m_amountPerLevel for
        /// per-level slots 1–4.
        /// </summary>
        public static int OriginalAmountPerLevel1;

        /// <summary>
        /// Paired with ResourceItemPerLevel2 and written back to m_amountPerLevel, never to
        /// m_amount.
        /// </summary>
        public static int OriginalAmountPerLevel2;

        /// <summary>
        /// Paired with ResourceItemPerLevel3; reset to 0 when that per-level slot is restored.
        /// </summary>
        public static int OriginalAmountPerLevel3;

        /// <summary>
        /// Paired with ResourceItemPerLevel4; a fifth per-level requirement has no place here and
        /// keeps its own value.
        /// </summary>
        public static int OriginalAmountPerLevel4;

        /// <summary>
        /// ScaledAmount1–ScaledAmount4 hold the scaled amount before truncation and the clamp to 1.
        /// They are zeroed on restore.
        /// </summary>
        public static float ScaledAmount1;

        /// <summary>
        /// Nothing reads ScaledAmount2 after the cast and clamp that set the requirement's cost;
        /// the restore passes only zero it.
        /// </summary>
        public static float ScaledAmount2;

        /// <summary>
        /// Holds the product or quotient for slot 3, for example 10 × 1.5 = 15.0 below the middle
        /// level.
        /// </summary>
        public static float ScaledAmount3;

        /// <summary>
        /// Holds the unrounded value for slot 4, such as 7 / 2 = 3.5 above the middle level, which
        /// becomes a cost of 3.
        /// </summary>
        public static float ScaledAmount4;

        /// <summary>
        /// ScaledAmountPerLevel1–ScaledAmountPerLevel4 hold the scaled per-level amount before
        /// truncation and the clamp to 1.
        /// </summary>
        public static float ScaledAmountPerLevel1;

        /// <summary>
        /// Per-level counterpart of ScaledAmount2, computed with the same multiplier or divisor as
        /// the m_amount slots.
        /// </summary>
        public static float ScaledAmountPerLevel2;

        /// <summary>
        /// Per-level counterpart of ScaledAmount3; zeroed when per-level slot 3 is restored.
        /// </summary>
        public static float ScaledAmountPerLevel3;

        /// <summary>
        /// Per-level counterpart of ScaledAmount4; zeroed when per-level slot 4 is restored.
        /// </summary>
        public static float ScaledAmountPerLevel4;

        /// <summary>
        /// Set by the Show postfix when the skill applies and cleared by the Hide postfix. Only
        /// Hide reads it; the selection, tab and crafting postfixes restore and rescale whether or
        /// not it is set.
        /// </summary>
        public static bool InventoryShown;

        /// <summary>
        /// Running total that the DoCrafting postfix builds from the current costs of the selected
        /// recipe. It is passed to RaiseSkill and reset to 0 in the same postfix, so between crafts
        /// it stays at 0.
        /// </summary>
        public static float CraftSkillInc;

        /// <summary>
        /// Harmony runs this postfix after the game's InventoryGui.Show returns, so the selected
        /// recipe it reads is the one in place once Show has finished.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "Show")]
        public static class CraftingSkill_InventoryShow
        {
            /// <summary>
            /// Unlike the selection, tab and crafting postfixes, this one runs no restore pass
            /// first, so it can only claim slots that are free when it starts.
            /// </summary>
            public static void Postfix()
            {
                // Nothing is scaled without a player instance or with the skill disabled. In that
                // case InventoryShown stays false, so Hide does not try to restore.
                if (MoreSkills_Instances._player && MoreSkills_Config.EnableCraftingSkill.Value)
                {
                    // Set before any branch runs, so Hide performs its restore and reset even when
                    // no branch ends up claiming a slot.
                    InventoryShown = true;
                    // The level is the skill factor times 100, floored. The added 0.0001 keeps a
                    // product that float rounding leaves just under a whole number, say 28.99999,
                    // from flooring to 28 instead of 29. The same expression is evaluated again
                    // for each branch test and inside the branch, so all of them see the same
                    // level.
                    if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) < MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed with the same expression, so it equals the value just
                        // compared against CraftingMiddleLevel and is below it.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // The /100 and *100 cancel, leaving multiplier minus (level / middle) ×
                        // (multiplier − 1). The factor falls from CraftingLevelMultiplier at level
                        // 0 toward 1 at the middle level. With multiplier 2, middle 50 and level
                        // 25: 2 − 0.5 × 1 = 1.5. With multiplier 3, middle 40 and level 25: 3 −
                        // 0.625 × 2 = 1.75. A multiplier setting below 1 makes the factor rise
                        // toward 1 instead, so low levels then pay less.
                        float costMultiplier = MoreSkills_Config.CraftingLevelMultiplier.Value - craftingLevel / 100f * (100f / MoreSkills_Config.CraftingMiddleLevel.Value) * (MoreSkills_Config.CraftingLevelMultiplier.Value - 1f);
                        // Every recipe in the object database is visited, and the loop does not
                        // stop at the first match. A second recipe for the same item would also
                        // try to claim slots, and only free slots would take its requirements.
                        foreach (Recipe recipe in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            // Unity's null check treats destroyed objects as null as well. Recipes with no
                            // item cannot match the selection and are passed over.
                            if (recipe != null && recipe.m_item != null)
                            {
                                // With CraftingMiddleLevel at 0, the multiplier above divides by
                                // zero. This branch also needs the level to be below the middle
                                // level. The break stops the loop before any recipe is scaled,
                                // leaving OverriddenItem as it was.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 0f)
                                {
                                    break;
                                }
                                // ItemDrop references are compared with Unity's equality operator,
                                // so recipes are matched by the ItemDrop object they produce, not
                                // by a name.
                                if (recipe.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded as soon as a recipe matches and before any
                                    // requirement is looked at, so the restore passes will visit
                                    // this recipe even if none of its requirements claims a slot.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    // Requirements are taken in array order, and that order
                                    // decides the slot numbers: the first requirement with a
                                    // nonzero m_amount gets slot 1, the next gets slot 2, and so
                                    // on.
                                    foreach (Piece.Requirement requirement in recipe.m_resources)
                                    {
                                        // A null entry in m_resources claims no slot and leaves
                                        // the slot numbering of the following requirements
                                        // unchanged.
                                        if (requirement == null)
                                        {
                                            continue;
                                        }
                                        // When the selected item's shared name is the token
                                        // "$item_bronze", the break leaves every requirement of
                                        // this recipe at its stored cost. OverriddenItem has
                                        // already been set, and the restore passes break on the
                                        // same name, so nothing is written back for it either.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // The four m_amount slots are claimed in order by the
                                        // first requirements with a nonzero amount. A non-null
                                        // ResourceItem1 means slot 1 still holds an override that has not
                                        // been restored. A requirement that finds all four slots
                                        // taken keeps its current cost.
                                        if (ResourceItem1 == null)
                                        {
                                            // Only a cost of at least 1 is claimed. A requirement
                                            // with m_amount 0 leaves slot 1 free for the next
                                            // requirement, because the else-if chain does not fall
                                            // through to slot 2.
                                            if (requirement.m_amount >= 1)
                                            {
                                                // The slot records the requirement's resource item,
                                                // not the recipe, so restore can find this
                                                // requirement again by its resource item alone.
                                                ResourceItem1 = requirement.m_resItem;
                                                // Saved before m_amount is overwritten below. In the
                                                // reverse order the scaled cost would be stored as
                                                // the original, and restore could no longer undo the
                                                // change.
                                                OriginalAmount1 = requirement.m_amount;
                                                // ScaledAmount1 keeps the unrounded result. For example, an
                                                // original of 5 at multiplier 1.5 gives 7.5.
                                                ScaledAmount1 = OriginalAmount1 * costMultiplier;
                                                // A result under 1 becomes 1, so scaling never drops
                                                // a cost to zero. With a multiplier setting below 1,
                                                // for example a factor of 0.6, an original of 1
                                                // gives 0.6, and the cost stays 1.
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // The cast truncates toward zero: 7.5 becomes 7 and
                                                    // 2.99 becomes 2, so scaled costs round down, not to
                                                    // the nearest whole number.
                                                    requirement.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            // Reached only while slot 1 is held. Since the chain
                                            // stops at the first free slot, this requirement takes
                                            // slot 2 only if the slot before it is taken.
                                            if (requirement.m_amount >= 1)
                                            {
                                                // Same steps as slot 1 with slot 2's own three
                                                // fields. The restore passes rely on ResourceItem2
                                                // and OriginalAmount2 being set together.
                                                ResourceItem2 = requirement.m_resItem;
                                                OriginalAmount2 = requirement.m_amount;
                                                // An original of 4 at factor 1.75 gives exactly 7.0,
                                                // and the cast keeps 7.
                                                ScaledAmount2 = OriginalAmount2 * costMultiplier;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    // Reached when the product is under 1; at any factor
                                                    // of 1 or more a claimed original of 1 or more
                                                    // cannot land here.
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // An original of 3 at factor 1.375 gives 4.125,
                                                    // written as 4.
                                                    requirement.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            // Slot 3 is tried only while slots 1 and 2 are both
                                            // held.
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement.m_resItem;
                                                OriginalAmount3 = requirement.m_amount;
                                                // An original of 10 at factor 1.5 gives 15.0, a cost
                                                // of 15.
                                                ScaledAmount3 = OriginalAmount3 * costMultiplier;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement.m_amount >= 1)
                                        {
                                            // Slot 4 folds the null check and the amount check
                                            // into one condition. A requirement with m_amount 0
                                            // still passes through without effect, the same as for
                                            // slots 1 to 3.
                                            ResourceItem4 = requirement.m_resItem;
                                            OriginalAmount4 = requirement.m_amount;
                                            // An original of 6 at factor 1.5 gives 9.0, a cost of
                                            // 9.
                                            ScaledAmount4 = OriginalAmount4 * costMultiplier;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain runs for every non-null requirement,
                                        // whatever happened in the m_amount chain above, and
                                        // scales m_amountPerLevel with the same costMultiplier.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            // An m_amountPerLevel of 0 leaves per-level slot 1
                                            // free. A requirement with amount 3 and per-level 0
                                            // therefore claims m_amount slot 1 only.
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // The same resource item can now sit in both
                                                // ResourceItem1 and ResourceItemPerLevel1; the
                                                // restore passes check the two chains separately, so
                                                // both get written back.
                                                ResourceItemPerLevel1 = requirement.m_resItem;
                                                OriginalAmountPerLevel1 = requirement.m_amountPerLevel;
                                                // A per-level original of 2 at factor 1.5 gives 3.0,
                                                // so the per-level cost becomes 3.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 * costMultiplier;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    // Same floor of 1 as for m_amount, so a scaled
                                                    // per-level cost never reaches zero.
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    // Truncates like the m_amount slots: a per-level
                                                    // original of 3 at factor 1.375 gives 4.125 and is
                                                    // written as 4.
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            // Per-level slot 2 waits for per-level slot 1, with
                                            // the same ordering as the m_amount chain.
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement.m_resItem;
                                                OriginalAmountPerLevel2 = requirement.m_amountPerLevel;
                                                // A per-level original of 4 at factor 2 gives 8.0.
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 * costMultiplier;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 3 keeps this requirement's resource
                                                // item for the per-level restore chain.
                                                ResourceItemPerLevel3 = requirement.m_resItem;
                                                OriginalAmountPerLevel3 = requirement.m_amountPerLevel;
                                                // A per-level original of 1 at factor 1.5 gives 1.5,
                                                // written as 1.
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 * costMultiplier;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is nested like slots 1 to 3. With
                                                // the amount check inside, a requirement whose
                                                // per-level cost is 0 leaves the slot free.
                                                ResourceItemPerLevel4 = requirement.m_resItem;
                                                OriginalAmountPerLevel4 = requirement.m_amountPerLevel;
                                                // A per-level original of 5 at factor 1.75 gives
                                                // 8.75, written as 8.
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 * costMultiplier;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) > MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed as in the branch above; here it is strictly greater than
                        // CraftingMiddleLevel.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // The divisor grows linearly from 1 at the middle level to
                        // CraftingLevelDivider at level 100: 1 + (level − middle) / (100 − middle)
                        // × (divider − 1). With middle 50, divider 3 and level 75: 1 + 0.5 × 2 =
                        // 2. With middle 50, divider 2 and level 100: 1 + 1 × 1 = 2. A divider
                        // setting below 1 gives a divisor under 1, which raises costs instead.
                        float costDivisor = 1f + (craftingLevel - MoreSkills_Config.CraftingMiddleLevel.Value) / 100f * (100f / (100f - MoreSkills_Config.CraftingMiddleLevel.Value)) * (MoreSkills_Config.CraftingLevelDivider.Value - 1f);
                        // Like the branch below the middle level, the loop visits every recipe and
                        // scales each one whose item matches the selection.
                        foreach (Recipe recipe2 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe2 != null && recipe2.m_item != null)
                            {
                                // With CraftingMiddleLevel at 100, the divisor above divides by
                                // zero. This branch needs a floored level above 100. The break
                                // stops the loop before any cost is changed.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 100f)
                                {
                                    break;
                                }
                                // Matches the selected recipe's item by reference, as in the lower
                                // branch.
                                if (recipe2.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Set before the requirement loop, so a matching recipe whose
                                    // requirements all have zero costs is still visited by the
                                    // restore passes.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    // Array order again decides which requirement lands in which
                                    // slot.
                                    foreach (Piece.Requirement requirement2 in recipe2.m_resources)
                                    {
                                        if (requirement2 == null)
                                        {
                                            continue;
                                        }
                                        // Same "$item_bronze" test as the lower branch: the break
                                        // leaves this recipe's costs as stored.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 is claimed by the first requirement with a
                                        // nonzero m_amount, exactly as below the middle level;
                                        // only the arithmetic differs.
                                        if (ResourceItem1 == null)
                                        {
                                            // A requirement with m_amount 0 keeps slot 1 free and
                                            // leaves its own cost at 0.
                                            if (requirement2.m_amount >= 1)
                                            {
                                                // Stored for the restore passes, which match it
                                                // against requirement.m_resItem.
                                                ResourceItem1 = requirement2.m_resItem;
                                                // Saved before the write below, for the same reason
                                                // as in the lower branch.
                                                OriginalAmount1 = requirement2.m_amount;
                                                // Dividing by 2: an original of 7 gives 3.5, a cost
                                                // of 3.
                                                ScaledAmount1 = OriginalAmount1 / costDivisor;
                                                // With divisor 3, an original of 2 gives about 0.67,
                                                // which the floor of 1 raises to 1. Any claimed
                                                // original therefore ends up with a cost of at least
                                                // 1.
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // Truncation here can lower a cost further than the
                                                    // divisor alone: 5 / 2 = 2.5 is written as 2.
                                                    requirement2.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            // Slot 2 is tried only once slot 1 is held.
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement2.m_resItem;
                                                OriginalAmount2 = requirement2.m_amount;
                                                // With divisor 2.5, an original of 9 gives 3.6, a
                                                // cost of 3.
                                                ScaledAmount2 = OriginalAmount2 / costDivisor;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // A quotient of exactly 4.0, as from 12 / 3, is
                                                    // written as 4.
                                                    requirement2.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            // Slot 3 needs slots 1 and 2 held.
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement2.m_resItem;
                                                OriginalAmount3 = requirement2.m_amount;
                                                // With divisor 2, an original of 20 gives 10.0.
                                                ScaledAmount3 = OriginalAmount3 / costDivisor;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement2.m_amount >= 1)
                                        {
                                            // Same combined null and amount test as the slot 4
                                            // claim in the lower branch.
                                            ResourceItem4 = requirement2.m_resItem;
                                            OriginalAmount4 = requirement2.m_amount;
                                            // With divisor 3, an original of 4 gives about 1.33,
                                            // written as 1.
                                            ScaledAmount4 = OriginalAmount4 / costDivisor;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement2.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement2.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain runs after the m_amount chain for
                                        // the same requirement and uses the same divisor.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            // A per-level cost of 0 leaves per-level slot 1 free
                                            // for a later requirement.
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                // The resource item recorded here is matched by the
                                                // per-level restore chain, separately from the
                                                // m_amount slots.
                                                ResourceItemPerLevel1 = requirement2.m_resItem;
                                                OriginalAmountPerLevel1 = requirement2.m_amountPerLevel;
                                                // A per-level original of 3 with divisor 2 gives
                                                // 1.5, written as 1.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 / costDivisor;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    // The floor of 1 applies to per-level costs too: a
                                                    // per-level original of 1 with divisor 2 gives 0.5
                                                    // and stays 1.
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            // Per-level slot 2 waits for per-level slot 1.
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement2.m_resItem;
                                                OriginalAmountPerLevel2 = requirement2.m_amountPerLevel;
                                                // A per-level original of 6 with divisor 2 gives
                                                // 3.0.
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 / costDivisor;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            // Per-level slot 3 needs per-level slots 1 and 2 held.
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement2.m_resItem;
                                                OriginalAmountPerLevel3 = requirement2.m_amountPerLevel;
                                                // A per-level original of 8 with divisor 2.5 gives
                                                // 3.2, written as 3.
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 / costDivisor;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            // Per-level slot 4 is the last; later per-level
                                            // requirements keep their own values.
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel4 = requirement2.m_resItem;
                                                OriginalAmountPerLevel4 = requirement2.m_amountPerLevel;
                                                // A per-level original of 10 with divisor 4 gives
                                                // 2.5, written as 2.
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 / costDivisor;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) == MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // At exactly the midpoint the factor is 1, so each amount is written back
                        // as its own value. The originals are still saved and OverriddenItem is still set,
                        // so the restore passes treat this recipe like a scaled one. The level is
                        // a whole number, so a midpoint with a fraction never reaches this branch.
                        foreach (Recipe recipe3 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            // Unlike the other two branches, this one has no middle-level guard:
                            // no division happens here, so a middle of 0 or 100 is handled without
                            // breaking.
                            if (recipe3 != null && recipe3.m_item != null)
                            {
                                // Matching is the same reference comparison as in the scaling
                                // branches.
                                if (recipe3.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recording the item here makes the restore passes treat the
                                    // unchanged costs like scaled ones and free the slots
                                    // afterwards.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    // Slot order still follows array order, so slot numbers line
                                    // up with those a scaling branch would have used for the same
                                    // recipe.
                                    foreach (Piece.Requirement requirement3 in recipe3.m_resources)
                                    {
                                        if (requirement3 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" test stops this recipe here too, so
                                        // no slot is claimed for it.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 is claimed by the first requirement with a
                                        // nonzero m_amount, as in the scaling branches.
                                        if (ResourceItem1 == null)
                                        {
                                            // A zero cost claims nothing and keeps slot 1 free.
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement3.m_resItem;
                                                OriginalAmount1 = requirement3.m_amount;
                                                // The scaled value equals the original, so an
                                                // original of 5 is written back as 5.
                                                ScaledAmount1 = OriginalAmount1;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    // Only originals of 1 or more are claimed, so this
                                                    // floor never fires in the midpoint branch.
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // The cast of a whole number stored in a float
                                                    // returns the same number, so the cost is unchanged.
                                                    requirement3.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            // Slot 2 is claimed only with slot 1 held, as
                                            // elsewhere.
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement3.m_resItem;
                                                OriginalAmount2 = requirement3.m_amount;
                                                // Copies the original unchanged, for example 4 stays
                                                // 4.
                                                ScaledAmount2 = OriginalAmount2;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement3.m_resItem;
                                                OriginalAmount3 = requirement3.m_amount;
                                                // Unchanged copy; slot 3 still becomes held and
                                                // needs a restore before it can be claimed again.
                                                ScaledAmount3 = OriginalAmount3;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement3.m_amount >= 1)
                                        {
                                            // Same combined test as the other slot 4 claims.
                                            ResourceItem4 = requirement3.m_resItem;
                                            OriginalAmount4 = requirement3.m_amount;
                                            // Unchanged copy of the slot 4 original.
                                            ScaledAmount4 = OriginalAmount4;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement3.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement3.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain runs here too, so per-level slots
                                        // are held after a midpoint pass as well.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            // A per-level cost of 0 leaves per-level slot 1 free.
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement3.m_resItem;
                                                OriginalAmountPerLevel1 = requirement3.m_amountPerLevel;
                                                // Per-level value copied unchanged, for example 2
                                                // stays 2.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    // Never reached for a claimed per-level cost, since
                                                    // the claim needs at least 1.
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement3.m_resItem;
                                                OriginalAmountPerLevel2 = requirement3.m_amountPerLevel;
                                                // Per-level slot 2 holds an unchanged copy.
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement3.m_resItem;
                                                OriginalAmountPerLevel3 = requirement3.m_amountPerLevel;
                                                // Per-level slot 3 holds an unchanged copy.
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            // Per-level slot 4 is claimed only when the other
                                            // three are held.
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel4 = requirement3.m_resItem;
                                                OriginalAmountPerLevel4 = requirement3.m_amountPerLevel;
                                                // Unchanged copy for per-level slot 4.
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Harmony runs this postfix after the game's InventoryGui.Hide returns.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "Hide")]
        public static class CraftingSkill_InventoryHide
        {
            /// <summary>
            /// Writes the saved costs back when the menu closes. InventoryShown is set only by the Show
            /// postfix, so this runs only after a Show that applied the skill.
            /// </summary>
            public static void Postfix()
            {
                // If the skill is turned off in the config between Show and Hide, this condition
                // fails, and the slots and OverriddenItem are left as they are.
                if (MoreSkills_Instances._player && MoreSkills_Config.EnableCraftingSkill.Value && InventoryShown)
                {
                    // Recipe costs stay overridden after the menu closes unless this pass finds
                    // them. That is why the lookup goes through OverriddenItem rather than the current
                    // selection.
                    foreach (Recipe recipe in MoreSkills_Instances._objectDB.m_recipes)
                    {
                        // Recipes with a destroyed or missing item are skipped, as in the scaling
                        // passes.
                        if (recipe != null && recipe.m_item != null)
                        {
                            // Only the recipe recorded in OverriddenItem is restored. With OverriddenItem null, no
                            // recipe matches, because recipes with a null item were skipped above.
                            if (recipe.m_item != OverriddenItem)
                            {
                                continue;
                            }
                            // Each requirement is matched to a slot by the reference of its
                            // m_resItem, not by its position, so restore does not depend on the
                            // slot numbers lining up with array order.
                            foreach (Piece.Requirement requirement in recipe.m_resources)
                            {
                                // A null m_resItem is skipped. It would compare equal to every
                                // free slot, whose item is also null, and a free slot's original
                                // of 0 would be written over the cost.
                                if (requirement == null || requirement.m_resItem == null)
                                {
                                    continue;
                                }
                                // Breaks on the same "$item_bronze" name as the scaling passes, so
                                // a recipe that was never scaled is not written to either.
                                if (recipe.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                {
                                    break;
                                }
                                // The m_amount slots are checked from 1 to 4, and only the first
                                // slot whose item matches is restored for this requirement.
                                if (ResourceItem1 == requirement.m_resItem)
                                {
                                    // After any scaling write the cost is at least 1, so this
                                    // guard holds for every requirement a scaling pass claimed.
                                    if (requirement.m_amount >= 1)
                                    {
                                        // The write-back comes first; the slot's original and
                                        // scaled values are zeroed and the item cleared after it,
                                        // which frees slot 1 for the next claim.
                                        requirement.m_amount = OriginalAmount1;
                                        OriginalAmount1 = 0;
                                        ScaledAmount1 = 0f;
                                        ResourceItem1 = null;
                                    }
                                } else if (ResourceItem2 == requirement.m_resItem)
                                {
                                    // Slot 2 is restored only when slot 1's item did not match
                                    // this requirement.
                                    if (requirement.m_amount >= 1)
                                    {
                                        // Example: an original of 4 scaled to 7 is set back to 4
                                        // here.
                                        requirement.m_amount = OriginalAmount2;
                                        OriginalAmount2 = 0;
                                        ScaledAmount2 = 0f;
                                        ResourceItem2 = null;
                                    }
                                } else if (ResourceItem3 == requirement.m_resItem)
                                {
                                    // Slot 3 is checked only if slots 1 and 2 did not match.
                                    if (requirement.m_amount >= 1)
                                    {
                                        // Only a requirement whose current cost is at least 1 is
                                        // written back and frees the slot.
                                        requirement.m_amount = OriginalAmount3;
                                        OriginalAmount3 = 0;
                                        ScaledAmount3 = 0f;
                                        ResourceItem3 = null;
                                    }
                                } else if (ResourceItem4 == requirement.m_resItem && requirement.m_amount >= 1)
                                {
                                    // Slot 4 combines the item match and the amount guard in one
                                    // condition.
                                    requirement.m_amount = OriginalAmount4;
                                    OriginalAmount4 = 0;
                                    ScaledAmount4 = 0f;
                                    ResourceItem4 = null;
                                }
                                // The per-level chain is separate, so one requirement can free an
                                // m_amount slot and a per-level slot in the same visit.
                                if (ResourceItemPerLevel1 == requirement.m_resItem)
                                {
                                    // After a scaling write the per-level cost is at least 1, so a
                                    // claimed per-level slot passes this guard.
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        // Writes the unscaled per-level cost back; for example, a
                                        // per-level original of 2 scaled to 3 returns to 2.
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel1;
                                        OriginalAmountPerLevel1 = 0;
                                        ScaledAmountPerLevel1 = 0f;
                                        ResourceItemPerLevel1 = null;
                                    }
                                } else if (ResourceItemPerLevel2 == requirement.m_resItem)
                                {
                                    // Per-level slot 2 is checked only when per-level slot 1 did
                                    // not match.
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        // Per-level slot 2's original goes back into
                                        // m_amountPerLevel.
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel2;
                                        OriginalAmountPerLevel2 = 0;
                                        ScaledAmountPerLevel2 = 0f;
                                        ResourceItemPerLevel2 = null;
                                    }
                                } else if (ResourceItemPerLevel3 == requirement.m_resItem)
                                {
                                    // Per-level slot 3 is checked after slots 1 and 2.
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel3;
                                        OriginalAmountPerLevel3 = 0;
                                        ScaledAmountPerLevel3 = 0f;
                                        ResourceItemPerLevel3 = null;
                                    }
                                } else if (ResourceItemPerLevel4 == requirement.m_resItem && requirement.m_amountPerLevel >= 1)
                                {
                                    // Per-level slot 4 uses the combined item and amount test,
                                    // like m_amount slot 4.
                                    requirement.m_amountPerLevel = OriginalAmountPerLevel4;
                                    OriginalAmountPerLevel4 = 0;
                                    ScaledAmountPerLevel4 = 0f;
                                    ResourceItemPerLevel4 = null;
                                }
                            }
                        }
                    }
                    // Cleared once every matching recipe is restored, so the next scaling
                    // pass is what sets it again.
                    OverriddenItem = null;
                    // Cleared together with OverriddenItem, so a second Hide without a new Show
                    // does nothing.
                    InventoryShown = false;
                }
            }
        }

        /// <summary>
        /// After the game handles a new recipe selection, this postfix restores the recipe scaled
        /// before and then scales the newly selected one.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "OnSelectedRecipe")]
        public static class CraftingSkill_InventoryOnSelectedRecipe
        {
            /// <summary>
            /// Restore must run before the rescale. The rescale claims only free slots, so without
            /// the restore a new selection would find the slots held and keep its costs.
            /// </summary>
            public static void Postfix()
            {
                // Unlike Hide, no InventoryShown check; this runs for any selection while a player
                // exists and the skill is enabled.
                if (MoreSkills_Instances._player && MoreSkills_Config.EnableCraftingSkill.Value)
                {
                    // The restore half: the same steps as the Hide postfix, without the InventoryShown
                    // check.
                    foreach (Recipe recipe in MoreSkills_Instances._objectDB.m_recipes)
                    {
                        // Recipes without an item are skipped in the restore, as they are in the
                        // scaling passes.
                        if (recipe != null && recipe.m_item != null)
                        {
                            // With OverriddenItem null, for example on the first selection, no recipe
                            // matches and nothing is restored.
                            if (recipe.m_item != OverriddenItem)
                            {
                                continue;
                            }
                            // Requirements are matched to slots by their resource item, not by
                            // position.
                            foreach (Piece.Requirement requirement in recipe.m_resources)
                            {
                                // A null resource item is skipped, because it would match any free
                                // slot, whose item is null.
                                if (requirement == null || requirement.m_resItem == null)
                                {
                                    continue;
                                }
                                // The same "$item_bronze" break as in the scaling steps keeps that
                                // recipe untouched on restore.
                                if (recipe.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                {
                                    break;
                                }
                                // Restore checks slots 1 to 4 in order and stops at the first slot
                                // whose item matches this requirement.
                                if (ResourceItem1 == requirement.m_resItem)
                                {
                                    // A scaled cost is never below 1, so a claimed requirement
                                    // always passes this guard.
                                    if (requirement.m_amount >= 1)
                                    {
                                        // The original goes back before the slot is cleared;
                                        // clearing first would write 0 into the cost.
                                        requirement.m_amount = OriginalAmount1;
                                        OriginalAmount1 = 0;
                                        ScaledAmount1 = 0f;
                                        ResourceItem1 = null;
                                    }
                                } else if (ResourceItem2 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        requirement.m_amount = OriginalAmount2;
                                        OriginalAmount2 = 0;
                                        ScaledAmount2 = 0f;
                                        ResourceItem2 = null;
                                    }
                                } else if (ResourceItem3 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        requirement.m_amount = OriginalAmount3;
                                        OriginalAmount3 = 0;
                                        ScaledAmount3 = 0f;
                                        ResourceItem3 = null;
                                    }
                                } else if (ResourceItem4 == requirement.m_resItem && requirement.m_amount >= 1)
                                {
                                    // Slot 4's restore uses the same combined condition as its
                                    // claim.
                                    requirement.m_amount = OriginalAmount4;
                                    OriginalAmount4 = 0;
                                    ScaledAmount4 = 0f;
                                    ResourceItem4 = null;
                                }
                                // The per-level restore runs for every requirement, independently
                                // of the m_amount chain above.
                                if (ResourceItemPerLevel1 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        // A per-level original of 4 scaled to 8 returns to 4 here.
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel1;
                                        OriginalAmountPerLevel1 = 0;
                                        ScaledAmountPerLevel1 = 0f;
                                        ResourceItemPerLevel1 = null;
                                    }
                                } else if (ResourceItemPerLevel2 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel2;
                                        OriginalAmountPerLevel2 = 0;
                                        ScaledAmountPerLevel2 = 0f;
                                        ResourceItemPerLevel2 = null;
                                    }
                                } else if (ResourceItemPerLevel3 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel3;
                                        OriginalAmountPerLevel3 = 0;
                                        ScaledAmountPerLevel3 = 0f;
                                        ResourceItemPerLevel3 = null;
                                    }
                                } else if (ResourceItemPerLevel4 == requirement.m_resItem && requirement.m_amountPerLevel >= 1)
                                {
                                    // Per-level slot 4 combines the item and amount checks in one
                                    // condition.
                                    requirement.m_amountPerLevel = OriginalAmountPerLevel4;
                                    OriginalAmountPerLevel4 = 0;
                                    ScaledAmountPerLevel4 = 0f;
                                    ResourceItemPerLevel4 = null;
                                }
                            }
                        }
                    }
                    // Cleared between restore and rescale. If the rescale below matches nothing,
                    // or stops at a middle-level guard, the later restore passes find no recipe to
                    // visit.
                    OverriddenItem = null;
                    // Same three-way split on the floored level as in the Show postfix: below,
                    // above, or equal to CraftingMiddleLevel.
                    if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) < MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed with the same floor and 0.0001 offset as the test above.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With multiplier 3, middle 50 and level 25: 3 − 0.5 × 2 = 2, so an
                        // original of 6 becomes 12. At level 0 the factor is the full multiplier
                        // setting.
                        float costMultiplier = MoreSkills_Config.CraftingLevelMultiplier.Value - craftingLevel / 100f * (100f / MoreSkills_Config.CraftingMiddleLevel.Value) * (MoreSkills_Config.CraftingLevelMultiplier.Value - 1f);
                        // All recipes are visited; each one with the selected item is scaled while
                        // slots remain free.
                        foreach (Recipe recipe2 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe2 != null && recipe2.m_item != null)
                            {
                                // Guards the division by zero in the multiplier when the middle
                                // level is 0; the break leaves OverriddenItem null, as cleared
                                // above.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 0f)
                                {
                                    break;
                                }
                                // Only the newly selected recipe's item matches; the recipe
                                // restored above is not scaled again unless it is still the
                                // selection.
                                if (recipe2.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the next selection, tab press, craft or Hide
                                    // finds this recipe to restore.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    // Array order decides the slot numbers, as in the Show
                                    // postfix.
                                    foreach (Piece.Requirement requirement in recipe2.m_resources)
                                    {
                                        if (requirement == null)
                                        {
                                            continue;
                                        }
                                        // Leaves the "$item_bronze" recipe at its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // The restore above freed the slots it matched, so slot 1
                                        // is normally free here and goes to the first requirement
                                        // with a nonzero cost.
                                        if (ResourceItem1 == null)
                                        {
                                            // A zero cost claims nothing and leaves slot 1 free.
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement.m_resItem;
                                                OriginalAmount1 = requirement.m_amount;
                                                // An original of 3 at factor 2 gives 6.0.
                                                ScaledAmount1 = OriginalAmount1 * costMultiplier;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // Truncation: an original of 5 at factor 1.375 gives
                                                    // 6.875, written as 6.
                                                    requirement.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            // Slot 2 follows slot 1, as in the other scaling
                                            // passes.
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement.m_resItem;
                                                OriginalAmount2 = requirement.m_amount;
                                                // An original of 2 at factor 1.75 gives 3.5, a cost
                                                // of 3.
                                                ScaledAmount2 = OriginalAmount2 * costMultiplier;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement.m_resItem;
                                                OriginalAmount3 = requirement.m_amount;
                                                ScaledAmount3 = OriginalAmount3 * costMultiplier;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement.m_amount >= 1)
                                        {
                                            // Slot 4 takes the fourth requirement with a nonzero
                                            // cost.
                                            ResourceItem4 = requirement.m_resItem;
                                            OriginalAmount4 = requirement.m_amount;
                                            ScaledAmount4 = OriginalAmount4 * costMultiplier;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // Per-level scaling runs for every non-null requirement,
                                        // after the m_amount chain.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            // A per-level cost of 0 leaves per-level slot 1 free.
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement.m_resItem;
                                                OriginalAmountPerLevel1 = requirement.m_amountPerLevel;
                                                // A per-level original of 2 at factor 2 gives 4.0.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 * costMultiplier;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    // The cast truncates: a per-level original of 3 at
                                                    // factor 1.5 gives 4.5, written as 4.
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 2 holds the second requirement with
                                                // a nonzero per-level cost.
                                                ResourceItemPerLevel2 = requirement.m_resItem;
                                                OriginalAmountPerLevel2 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 * costMultiplier;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement.m_resItem;
                                                OriginalAmountPerLevel3 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 * costMultiplier;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement.m_resItem;
                                                OriginalAmountPerLevel4 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 * costMultiplier;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) > MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed as in the test above; strictly greater than the middle level
                        // here.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With middle 50, divider 5 and level 75: 1 + 0.5 × 4 = 3, so an original
                        // of 12 becomes 4. With middle 75, divider 2 and level 100: 1 + 1 × 1 = 2.
                        float costDivisor = 1f + (craftingLevel - MoreSkills_Config.CraftingMiddleLevel.Value) / 100f * (100f / (100f - MoreSkills_Config.CraftingMiddleLevel.Value)) * (MoreSkills_Config.CraftingLevelDivider.Value - 1f);
                        // Every recipe is visited, and each one matching the selection is divided
                        // by the same divisor.
                        foreach (Recipe recipe3 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe3 != null && recipe3.m_item != null)
                            {
                                // A middle level of 100 would make the divisor divide by zero; the
                                // break stops the loop before any cost changes.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 100f)
                                {
                                    break;
                                }
                                // Matches the newly selected recipe by its item reference.
                                if (recipe3.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded before the requirements are touched, so the restore
                                    // passes visit this recipe even if no slot is claimed.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    // Requirements are taken in array order, which fixes the slot
                                    // numbers.
                                    foreach (Piece.Requirement requirement2 in recipe3.m_resources)
                                    {
                                        if (requirement2 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 goes to the first requirement with a nonzero
                                        // m_amount.
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement2.m_resItem;
                                                OriginalAmount1 = requirement2.m_amount;
                                                // With divisor 3, an original of 12 gives 4.0.
                                                ScaledAmount1 = OriginalAmount1 / costDivisor;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    // With divisor 3, an original of 2 gives about 0.67,
                                                    // and the floor raises it to 1.
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement2.m_resItem;
                                                OriginalAmount2 = requirement2.m_amount;
                                                // With divisor 2, an original of 9 gives 4.5, a cost
                                                // of 4.
                                                ScaledAmount2 = OriginalAmount2 / costDivisor;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement2.m_resItem;
                                                OriginalAmount3 = requirement2.m_amount;
                                                ScaledAmount3 = OriginalAmount3 / costDivisor;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement2.m_amount >= 1)
                                        {
                                            // Slot 4 is claimed by the fourth requirement with a
                                            // nonzero cost.
                                            ResourceItem4 = requirement2.m_resItem;
                                            OriginalAmount4 = requirement2.m_amount;
                                            ScaledAmount4 = OriginalAmount4 / costDivisor;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement2.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement2.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain follows with the same divisor.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement2.m_resItem;
                                                OriginalAmountPerLevel1 = requirement2.m_amountPerLevel;
                                                // A per-level original of 6 with divisor 3 gives
                                                // 2.0.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 / costDivisor;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    // A per-level original of 1 with any divisor above 1
                                                    // gives under 1, and the cost stays 1.
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement2.m_resItem;
                                                OriginalAmountPerLevel2 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 / costDivisor;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement2.m_resItem;
                                                OriginalAmountPerLevel3 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 / costDivisor;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is claimed only after per-level
                                                // slots 1 to 3.
                                                ResourceItemPerLevel4 = requirement2.m_resItem;
                                                OriginalAmountPerLevel4 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 / costDivisor;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) == MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Midpoint branch: the amounts stay the same, but the originals and OverriddenItem
                        // are still recorded.
                        foreach (Recipe recipe4 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            // No middle-level guard is needed here, since no division takes place.
                            if (recipe4 != null && recipe4.m_item != null)
                            {
                                // Matches the newly selected recipe.
                                if (recipe4.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the unchanged costs still get their slots freed
                                    // by the next restore pass.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement3 in recipe4.m_resources)
                                    {
                                        if (requirement3 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe claims no slots here either.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement3.m_resItem;
                                                OriginalAmount1 = requirement3.m_amount;
                                                // Copies the original, so the cost written back is
                                                // the same number.
                                                ScaledAmount1 = OriginalAmount1;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // Same value written back, for example 5 stays 5.
                                                    requirement3.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement3.m_resItem;
                                                OriginalAmount2 = requirement3.m_amount;
                                                ScaledAmount2 = OriginalAmount2;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement3.m_resItem;
                                                OriginalAmount3 = requirement3.m_amount;
                                                ScaledAmount3 = OriginalAmount3;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement3.m_amount >= 1)
                                        {
                                            // Slot 4 holds an unchanged copy.
                                            ResourceItem4 = requirement3.m_resItem;
                                            OriginalAmount4 = requirement3.m_amount;
                                            ScaledAmount4 = OriginalAmount4;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement3.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement3.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement3.m_resItem;
                                                OriginalAmountPerLevel1 = requirement3.m_amountPerLevel;
                                                // Per-level original copied unchanged.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement3.m_resItem;
                                                OriginalAmountPerLevel2 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement3.m_resItem;
                                                OriginalAmountPerLevel3 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 holds an unchanged copy.
                                                ResourceItemPerLevel4 = requirement3.m_resItem;
                                                OriginalAmountPerLevel4 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the game's InventoryGui.OnTabCraftPressed with the same restore-then-rescale
        /// sequence as the selection postfix, so the recipe selected after the tab switch carries
        /// the scaled costs.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "OnTabCraftPressed")]
        public static class InventoryOnTabCraftPressed_CraftingSkillMod
        {
            /// <summary>
            /// The restore comes first so the rescale below finds the slots free.
            /// </summary>
            public static void Postfix()
            {
                // No InventoryShown check; the tab press is handled whenever a player exists and
                // the skill is enabled.
                if (MoreSkills_Instances._player && MoreSkills_Config.EnableCraftingSkill.Value)
                {
                    // Restore pass: only the recipe whose item equals OverriddenItem is visited.
                    foreach (Recipe recipe in MoreSkills_Instances._objectDB.m_recipes)
                    {
                        if (recipe != null && recipe.m_item != null)
                        {
                            // Only the recipe recorded in OverriddenItem is restored; with OverriddenItem null,
                            // nothing is.
                            if (recipe.m_item != OverriddenItem)
                            {
                                continue;
                            }
                            // Requirements are matched to slots by their resource item reference.
                            foreach (Piece.Requirement requirement in recipe.m_resources)
                            {
                                // A null resource item is skipped, since it would match any free
                                // slot.
                                if (requirement == null || requirement.m_resItem == null)
                                {
                                    continue;
                                }
                                if (recipe.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                {
                                    break;
                                }
                                // The first m_amount slot whose item matches is restored; the rest
                                // of the chain is skipped for this requirement.
                                if (ResourceItem1 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        // Example: an original of 6 scaled to 12 is set back to 6,
                                        // then the slot is freed.
                                        requirement.m_amount = OriginalAmount1;
                                        OriginalAmount1 = 0;
                                        ScaledAmount1 = 0f;
                                        ResourceItem1 = null;
                                    }
                                } else if (ResourceItem2 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        requirement.m_amount = OriginalAmount2;
                                        OriginalAmount2 = 0;
                                        ScaledAmount2 = 0f;
                                        ResourceItem2 = null;
                                    }
                                } else if (ResourceItem3 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        requirement.m_amount = OriginalAmount3;
                                        OriginalAmount3 = 0;
                                        ScaledAmount3 = 0f;
                                        ResourceItem3 = null;
                                    }
                                } else if (ResourceItem4 == requirement.m_resItem && requirement.m_amount >= 1)
                                {
                                    // Slot 4's restore pairs the item match with the amount guard.
                                    requirement.m_amount = OriginalAmount4;
                                    OriginalAmount4 = 0;
                                    ScaledAmount4 = 0f;
                                    ResourceItem4 = null;
                                }
                                // The per-level restore is checked for every requirement,
                                // separately from the m_amount slots.
                                if (ResourceItemPerLevel1 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        // A per-level original of 2 that was scaled to 4 returns
                                        // to 2.
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel1;
                                        OriginalAmountPerLevel1 = 0;
                                        ScaledAmountPerLevel1 = 0f;
                                        ResourceItemPerLevel1 = null;
                                    }
                                } else if (ResourceItemPerLevel2 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel2;
                                        OriginalAmountPerLevel2 = 0;
                                        ScaledAmountPerLevel2 = 0f;
                                        ResourceItemPerLevel2 = null;
                                    }
                                } else if (ResourceItemPerLevel3 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel3;
                                        OriginalAmountPerLevel3 = 0;
                                        ScaledAmountPerLevel3 = 0f;
                                        ResourceItemPerLevel3 = null;
                                    }
                                } else if (ResourceItemPerLevel4 == requirement.m_resItem && requirement.m_amountPerLevel >= 1)
                                {
                                    // Per-level slot 4 combines the item and amount checks.
                                    requirement.m_amountPerLevel = OriginalAmountPerLevel4;
                                    OriginalAmountPerLevel4 = 0;
                                    ScaledAmountPerLevel4 = 0f;
                                    ResourceItemPerLevel4 = null;
                                }
                            }
                        }
                    }
                    // Cleared before the rescale, so only a branch below that matches the
                    // selection sets it again.
                    OverriddenItem = null;
                    // The floored level picks one of three branches, as in the Show postfix.
                    if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) < MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed; below the middle level here.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With multiplier 2, middle 80 and level 50: 2 − 0.625 × 1 = 1.375, so an
                        // original of 8 becomes 11.0.
                        float costMultiplier = MoreSkills_Config.CraftingLevelMultiplier.Value - craftingLevel / 100f * (100f / MoreSkills_Config.CraftingMiddleLevel.Value) * (MoreSkills_Config.CraftingLevelMultiplier.Value - 1f);
                        foreach (Recipe recipe2 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe2 != null && recipe2.m_item != null)
                            {
                                // The break guards the division by zero when the middle level is 0
                                // and leaves OverriddenItem null.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 0f)
                                {
                                    break;
                                }
                                // Only the recipe for the item selected after the tab press
                                // matches.
                                if (recipe2.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the next restore pass finds this recipe.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement in recipe2.m_resources)
                                    {
                                        if (requirement == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 goes to the first requirement with a nonzero
                                        // m_amount.
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement.m_resItem;
                                                OriginalAmount1 = requirement.m_amount;
                                                // An original of 8 at factor 1.375 gives 11.0.
                                                ScaledAmount1 = OriginalAmount1 * costMultiplier;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // Truncation: an original of 3 at factor 1.375 gives
                                                    // 4.125, written as 4.
                                                    requirement.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement.m_resItem;
                                                OriginalAmount2 = requirement.m_amount;
                                                // An original of 2 at factor 2 gives 4.0.
                                                ScaledAmount2 = OriginalAmount2 * costMultiplier;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement.m_resItem;
                                                OriginalAmount3 = requirement.m_amount;
                                                ScaledAmount3 = OriginalAmount3 * costMultiplier;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement.m_amount >= 1)
                                        {
                                            // Slot 4 is taken by the fourth requirement with a
                                            // nonzero cost.
                                            ResourceItem4 = requirement.m_resItem;
                                            OriginalAmount4 = requirement.m_amount;
                                            ScaledAmount4 = OriginalAmount4 * costMultiplier;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // Per-level scaling follows with the same factor.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement.m_resItem;
                                                OriginalAmountPerLevel1 = requirement.m_amountPerLevel;
                                                // A per-level original of 4 at factor 1.5 gives 6.0.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 * costMultiplier;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    // A per-level original of 1 at factor 1.75 gives
                                                    // 1.75, written as 1.
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement.m_resItem;
                                                OriginalAmountPerLevel2 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 * costMultiplier;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement.m_resItem;
                                                OriginalAmountPerLevel3 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 * costMultiplier;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement.m_resItem;
                                                OriginalAmountPerLevel4 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 * costMultiplier;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) > MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed; strictly above the middle level here.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With middle 0, divider 4 and level 50: 1 + 0.5 × 3 = 2.5, so an original
                        // of 5 becomes 2.0.
                        float costDivisor = 1f + (craftingLevel - MoreSkills_Config.CraftingMiddleLevel.Value) / 100f * (100f / (100f - MoreSkills_Config.CraftingMiddleLevel.Value)) * (MoreSkills_Config.CraftingLevelDivider.Value - 1f);
                        foreach (Recipe recipe3 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe3 != null && recipe3.m_item != null)
                            {
                                // Guards the division by zero at a middle level of 100.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 100f)
                                {
                                    break;
                                }
                                // Matches the recipe selected after the tab switch.
                                if (recipe3.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement2 in recipe3.m_resources)
                                    {
                                        if (requirement2 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement2.m_resItem;
                                                OriginalAmount1 = requirement2.m_amount;
                                                // With divisor 2.5, an original of 5 gives 2.0.
                                                ScaledAmount1 = OriginalAmount1 / costDivisor;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    // With divisor 2.5, an original of 2 gives 0.8, and
                                                    // the floor makes it 1.
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement2.m_resItem;
                                                OriginalAmount2 = requirement2.m_amount;
                                                // With divisor 2.5, an original of 10 gives 4.0.
                                                ScaledAmount2 = OriginalAmount2 / costDivisor;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement2.m_resItem;
                                                OriginalAmount3 = requirement2.m_amount;
                                                ScaledAmount3 = OriginalAmount3 / costDivisor;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement2.m_amount >= 1)
                                        {
                                            // Slot 4 goes to the fourth requirement with a nonzero
                                            // cost.
                                            ResourceItem4 = requirement2.m_resItem;
                                            OriginalAmount4 = requirement2.m_amount;
                                            ScaledAmount4 = OriginalAmount4 / costDivisor;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement2.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement2.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain uses the same divisor.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement2.m_resItem;
                                                OriginalAmountPerLevel1 = requirement2.m_amountPerLevel;
                                                // A per-level original of 3 with divisor 2.5 gives
                                                // 1.2, written as 1.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 / costDivisor;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement2.m_resItem;
                                                OriginalAmountPerLevel2 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 / costDivisor;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement2.m_resItem;
                                                OriginalAmountPerLevel3 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 / costDivisor;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement2.m_resItem;
                                                OriginalAmountPerLevel4 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 / costDivisor;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) == MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Midpoint branch after a tab press: no guard is needed because nothing is
                        // divided.
                        foreach (Recipe recipe4 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe4 != null && recipe4.m_item != null)
                            {
                                // Matches the recipe selected after the tab switch.
                                if (recipe4.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the unchanged costs are still restored and their
                                    // slots freed later.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement3 in recipe4.m_resources)
                                    {
                                        if (requirement3 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe claims no slots.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement3.m_resItem;
                                                OriginalAmount1 = requirement3.m_amount;
                                                // Copies the original; the written cost is the same
                                                // number.
                                                ScaledAmount1 = OriginalAmount1;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement3.m_resItem;
                                                OriginalAmount2 = requirement3.m_amount;
                                                ScaledAmount2 = OriginalAmount2;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement3.m_resItem;
                                                OriginalAmount3 = requirement3.m_amount;
                                                ScaledAmount3 = OriginalAmount3;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement3.m_amount >= 1)
                                        {
                                            ResourceItem4 = requirement3.m_resItem;
                                            OriginalAmount4 = requirement3.m_amount;
                                            ScaledAmount4 = OriginalAmount4;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement3.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement3.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement3.m_resItem;
                                                OriginalAmountPerLevel1 = requirement3.m_amountPerLevel;
                                                // Per-level value copied unchanged.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement3.m_resItem;
                                                OriginalAmountPerLevel2 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement3.m_resItem;
                                                OriginalAmountPerLevel3 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel4 = requirement3.m_resItem;
                                                OriginalAmountPerLevel4 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the game's InventoryGui.OnTabUpgradePressed with the same
        /// restore-then-rescale sequence as the craft tab postfix, so the selection on the upgrade
        /// tab is scaled the same way.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "OnTabUpgradePressed")]
        public static class InventoryOnTabUpgradePressed_CraftingSkillMod
        {
            /// <summary>
            /// Restore first, so the rescale below finds the slots free.
            /// </summary>
            public static void Postfix()
            {
                // No InventoryShown check, as with the other tab postfix.
                if (MoreSkills_Instances._player && MoreSkills_Config.EnableCraftingSkill.Value)
                {
                    // Restore pass over all recipes; only the one matching OverriddenItem is
                    // changed.
                    foreach (Recipe recipe in MoreSkills_Instances._objectDB.m_recipes)
                    {
                        if (recipe != null && recipe.m_item != null)
                        {
                            // Only the recipe recorded in OverriddenItem is restored; with OverriddenItem null,
                            // nothing is.
                            if (recipe.m_item != OverriddenItem)
                            {
                                continue;
                            }
                            // Requirements are matched to slots by their resource item.
                            foreach (Piece.Requirement requirement in recipe.m_resources)
                            {
                                if (requirement == null || requirement.m_resItem == null)
                                {
                                    continue;
                                }
                                if (recipe.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                {
                                    break;
                                }
                                // The first matching m_amount slot is restored and the chain ends
                                // for this requirement.
                                if (ResourceItem1 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        // An original of 5 that was scaled to 2 returns to 5, then
                                        // slot 1 is freed.
                                        requirement.m_amount = OriginalAmount1;
                                        OriginalAmount1 = 0;
                                        ScaledAmount1 = 0f;
                                        ResourceItem1 = null;
                                    }
                                } else if (ResourceItem2 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        requirement.m_amount = OriginalAmount2;
                                        OriginalAmount2 = 0;
                                        ScaledAmount2 = 0f;
                                        ResourceItem2 = null;
                                    }
                                } else if (ResourceItem3 == requirement.m_resItem)
                                {
                                    if (requirement.m_amount >= 1)
                                    {
                                        requirement.m_amount = OriginalAmount3;
                                        OriginalAmount3 = 0;
                                        ScaledAmount3 = 0f;
                                        ResourceItem3 = null;
                                    }
                                } else if (ResourceItem4 == requirement.m_resItem && requirement.m_amount >= 1)
                                {
                                    requirement.m_amount = OriginalAmount4;
                                    OriginalAmount4 = 0;
                                    ScaledAmount4 = 0f;
                                    ResourceItem4 = null;
                                }
                                // The per-level restore runs separately, so one requirement can
                                // free slots in both chains.
                                if (ResourceItemPerLevel1 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        // A per-level original of 3 scaled to 1 returns to 3.
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel1;
                                        OriginalAmountPerLevel1 = 0;
                                        ScaledAmountPerLevel1 = 0f;
                                        ResourceItemPerLevel1 = null;
                                    }
                                } else if (ResourceItemPerLevel2 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel2;
                                        OriginalAmountPerLevel2 = 0;
                                        ScaledAmountPerLevel2 = 0f;
                                        ResourceItemPerLevel2 = null;
                                    }
                                } else if (ResourceItemPerLevel3 == requirement.m_resItem)
                                {
                                    if (requirement.m_amountPerLevel >= 1)
                                    {
                                        requirement.m_amountPerLevel = OriginalAmountPerLevel3;
                                        OriginalAmountPerLevel3 = 0;
                                        ScaledAmountPerLevel3 = 0f;
                                        ResourceItemPerLevel3 = null;
                                    }
                                } else if (ResourceItemPerLevel4 == requirement.m_resItem && requirement.m_amountPerLevel >= 1)
                                {
                                    requirement.m_amountPerLevel = OriginalAmountPerLevel4;
                                    OriginalAmountPerLevel4 = 0;
                                    ScaledAmountPerLevel4 = 0f;
                                    ResourceItemPerLevel4 = null;
                                }
                            }
                        }
                    }
                    // Cleared between restore and rescale, as in the other tab postfix.
                    OverriddenItem = null;
                    // The floored level picks the branch, as in the other postfixes.
                    if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) < MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With multiplier 3, middle 40 and level 25: 3 − 0.625 × 2 = 1.75, so an
                        // original of 4 becomes 7.0.
                        float costMultiplier = MoreSkills_Config.CraftingLevelMultiplier.Value - craftingLevel / 100f * (100f / MoreSkills_Config.CraftingMiddleLevel.Value) * (MoreSkills_Config.CraftingLevelMultiplier.Value - 1f);
                        foreach (Recipe recipe2 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe2 != null && recipe2.m_item != null)
                            {
                                // Guards the division by zero at a middle level of 0.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 0f)
                                {
                                    break;
                                }
                                // Matches the recipe selected on the upgrade tab.
                                if (recipe2.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the next restore pass finds this recipe.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement in recipe2.m_resources)
                                    {
                                        if (requirement == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 goes to the first requirement with a nonzero
                                        // m_amount.
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement.m_resItem;
                                                OriginalAmount1 = requirement.m_amount;
                                                // An original of 4 at factor 1.75 gives 7.0.
                                                ScaledAmount1 = OriginalAmount1 * costMultiplier;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // Truncation: an original of 3 at factor 1.75 gives
                                                    // 5.25, written as 5.
                                                    requirement.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement.m_resItem;
                                                OriginalAmount2 = requirement.m_amount;
                                                // An original of 10 at factor 1.5 gives 15.0.
                                                ScaledAmount2 = OriginalAmount2 * costMultiplier;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement.m_resItem;
                                                OriginalAmount3 = requirement.m_amount;
                                                ScaledAmount3 = OriginalAmount3 * costMultiplier;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement.m_amount >= 1)
                                        {
                                            // Slot 4 takes the fourth requirement with a nonzero
                                            // cost.
                                            ResourceItem4 = requirement.m_resItem;
                                            OriginalAmount4 = requirement.m_amount;
                                            ScaledAmount4 = OriginalAmount4 * costMultiplier;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // Per-level costs are scaled by the same factor, in their
                                        // own slots.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement.m_resItem;
                                                OriginalAmountPerLevel1 = requirement.m_amountPerLevel;
                                                // A per-level original of 2 at factor 1.75 gives
                                                // 3.5.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 * costMultiplier;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    // The 3.5 from a per-level original of 2 at factor
                                                    // 1.75 is written as 3.
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement.m_resItem;
                                                OriginalAmountPerLevel2 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 * costMultiplier;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement.m_resItem;
                                                OriginalAmountPerLevel3 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 * costMultiplier;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement.m_resItem;
                                                OriginalAmountPerLevel4 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 * costMultiplier;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) > MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed; strictly above the middle level here.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With middle 50, divider 3 and level 100: 1 + 1 × 2 = 3, so an original
                        // of 9 becomes 3.0.
                        float costDivisor = 1f + (craftingLevel - MoreSkills_Config.CraftingMiddleLevel.Value) / 100f * (100f / (100f - MoreSkills_Config.CraftingMiddleLevel.Value)) * (MoreSkills_Config.CraftingLevelDivider.Value - 1f);
                        foreach (Recipe recipe3 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe3 != null && recipe3.m_item != null)
                            {
                                // Guards the division by zero at a middle level of 100.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 100f)
                                {
                                    break;
                                }
                                // Matches the recipe selected on the upgrade tab.
                                if (recipe3.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement2 in recipe3.m_resources)
                                    {
                                        if (requirement2 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 goes to the first requirement with a nonzero
                                        // m_amount.
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement2.m_resItem;
                                                OriginalAmount1 = requirement2.m_amount;
                                                // With divisor 3, an original of 9 gives 3.0.
                                                ScaledAmount1 = OriginalAmount1 / costDivisor;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    // With divisor 3, an original of 2 gives about 0.67,
                                                    // raised to 1.
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement2.m_resItem;
                                                OriginalAmount2 = requirement2.m_amount;
                                                // With divisor 3, an original of 7 gives about 2.33,
                                                // written as 2.
                                                ScaledAmount2 = OriginalAmount2 / costDivisor;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement2.m_resItem;
                                                OriginalAmount3 = requirement2.m_amount;
                                                ScaledAmount3 = OriginalAmount3 / costDivisor;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement2.m_amount >= 1)
                                        {
                                            // Slot 4 goes to the fourth requirement with a nonzero
                                            // cost.
                                            ResourceItem4 = requirement2.m_resItem;
                                            OriginalAmount4 = requirement2.m_amount;
                                            ScaledAmount4 = OriginalAmount4 / costDivisor;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement2.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement2.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain uses the same divisor.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement2.m_resItem;
                                                OriginalAmountPerLevel1 = requirement2.m_amountPerLevel;
                                                // A per-level original of 6 with divisor 3 gives
                                                // 2.0.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 / costDivisor;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement2.m_resItem;
                                                OriginalAmountPerLevel2 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 / costDivisor;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement2.m_resItem;
                                                OriginalAmountPerLevel3 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 / costDivisor;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement2.m_resItem;
                                                OriginalAmountPerLevel4 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 / costDivisor;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) == MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Midpoint branch on the upgrade tab: no guard, since nothing is divided.
                        foreach (Recipe recipe4 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe4 != null && recipe4.m_item != null)
                            {
                                // Matches the recipe selected on the upgrade tab.
                                if (recipe4.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the unchanged costs are restored and their slots
                                    // freed on the next pass.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement3 in recipe4.m_resources)
                                    {
                                        if (requirement3 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe claims no slots.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement3.m_resItem;
                                                OriginalAmount1 = requirement3.m_amount;
                                                // Copies the original; the cost stays the same
                                                // number.
                                                ScaledAmount1 = OriginalAmount1;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement3.m_resItem;
                                                OriginalAmount2 = requirement3.m_amount;
                                                ScaledAmount2 = OriginalAmount2;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement3.m_resItem;
                                                OriginalAmount3 = requirement3.m_amount;
                                                ScaledAmount3 = OriginalAmount3;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement3.m_amount >= 1)
                                        {
                                            ResourceItem4 = requirement3.m_resItem;
                                            OriginalAmount4 = requirement3.m_amount;
                                            ScaledAmount4 = OriginalAmount4;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement3.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement3.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement3.m_resItem;
                                                OriginalAmountPerLevel1 = requirement3.m_amountPerLevel;
                                                // Per-level value copied unchanged.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement3.m_resItem;
                                                OriginalAmountPerLevel2 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement3.m_resItem;
                                                OriginalAmountPerLevel3 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel4 = requirement3.m_resItem;
                                                OriginalAmountPerLevel4 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the game's InventoryGui.DoCrafting returns. It counts the selected recipe's
        /// costs as they stand, raises the skill by that count, and restores and rescales in
        /// between so the next craft uses costs for the current level.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "DoCrafting")]
        public static class CraftingSkillMod_SkillIncrease
        {
            /// <summary>
            /// Order of steps: count, restore, rescale, then RaiseSkill. The rescale reads the
            /// level before RaiseSkill, so a level gained by this craft first affects the costs at
            /// the next rescale.
            /// </summary>
            public static void Postfix()
            {
                // With no player or with the skill disabled, nothing is counted, restored or
                // raised, and CraftSkillInc keeps its value of 0.
                if (MoreSkills_Instances._player && MoreSkills_Config.EnableCraftingSkill.Value)
                {
                    // Counting pass over all recipes; a second recipe for the same item would be
                    // counted as well.
                    foreach (Recipe recipe in MoreSkills_Instances._objectDB.m_recipes)
                    {
                        // Recipes without an item cannot match the selection and are skipped.
                        if (recipe != null && recipe.m_item != null)
                        {
                            // Counting follows the current selection, not OverriddenItem. The costs counted
                            // are the ones this recipe holds now.
                            if (recipe.m_item != MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                            {
                                continue;
                            }
                            // Every requirement of the matching recipe is counted, including any
                            // that found no free slot and kept their unscaled cost.
                            foreach (Piece.Requirement requirement in recipe.m_resources)
                            {
                                // Requirements with a null entry or no resource item add nothing.
                                if (requirement != null && requirement.m_resItem != null)
                                {
                                    // Adds the current cost, which is the scaled value if a slot
                                    // holds it. A requirement scaled from 5 to 7 adds 7.
                                    CraftSkillInc += requirement.m_amount;
                                    // The per-level cost is added as well, so a requirement with
                                    // amount 2 and per-level 1 adds 3 in total.
                                    CraftSkillInc += requirement.m_amountPerLevel;
                                }
                            }
                        }
                    }
                    // The restore runs after counting. In the opposite order the counted values
                    // would be the originals instead of the current costs.
                    foreach (Recipe recipe2 in MoreSkills_Instances._objectDB.m_recipes)
                    {
                        if (recipe2 != null && recipe2.m_item != null)
                        {
                            // Only the recipe recorded in OverriddenItem is restored.
                            if (recipe2.m_item != OverriddenItem)
                            {
                                continue;
                            }
                            // Requirements are matched to slots by their resource item.
                            foreach (Piece.Requirement requirement2 in recipe2.m_resources)
                            {
                                // A null resource item is skipped, since it would match any free
                                // slot.
                                if (requirement2 == null || requirement2.m_resItem == null)
                                {
                                    continue;
                                }
                                // The "$item_bronze" recipe is left alone on restore, matching the
                                // scaling passes.
                                if (recipe2.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                {
                                    break;
                                }
                                // The first m_amount slot whose item matches is restored.
                                if (ResourceItem1 == requirement2.m_resItem)
                                {
                                    if (requirement2.m_amount >= 1)
                                    {
                                        // An original of 5 scaled to 7 goes back to 5, then slot 1
                                        // is freed for the rescale below.
                                        requirement2.m_amount = OriginalAmount1;
                                        OriginalAmount1 = 0;
                                        ScaledAmount1 = 0f;
                                        ResourceItem1 = null;
                                    }
                                } else if (ResourceItem2 == requirement2.m_resItem)
                                {
                                    if (requirement2.m_amount >= 1)
                                    {
                                        requirement2.m_amount = OriginalAmount2;
                                        OriginalAmount2 = 0;
                                        ScaledAmount2 = 0f;
                                        ResourceItem2 = null;
                                    }
                                } else if (ResourceItem3 == requirement2.m_resItem)
                                {
                                    if (requirement2.m_amount >= 1)
                                    {
                                        requirement2.m_amount = OriginalAmount3;
                                        OriginalAmount3 = 0;
                                        ScaledAmount3 = 0f;
                                        ResourceItem3 = null;
                                    }
                                } else if (ResourceItem4 == requirement2.m_resItem && requirement2.m_amount >= 1)
                                {
                                    requirement2.m_amount = OriginalAmount4;
                                    OriginalAmount4 = 0;
                                    ScaledAmount4 = 0f;
                                    ResourceItem4 = null;
                                }
                                // The per-level restore runs for every requirement, separately
                                // from the m_amount slots.
                                if (ResourceItemPerLevel1 == requirement2.m_resItem)
                                {
                                    if (requirement2.m_amountPerLevel >= 1)
                                    {
                                        // A per-level original of 2 scaled to 3 goes back to 2.
                                        requirement2.m_amountPerLevel = OriginalAmountPerLevel1;
                                        OriginalAmountPerLevel1 = 0;
                                        ScaledAmountPerLevel1 = 0f;
                                        ResourceItemPerLevel1 = null;
                                    }
                                } else if (ResourceItemPerLevel2 == requirement2.m_resItem)
                                {
                                    if (requirement2.m_amountPerLevel >= 1)
                                    {
                                        requirement2.m_amountPerLevel = OriginalAmountPerLevel2;
                                        OriginalAmountPerLevel2 = 0;
                                        ScaledAmountPerLevel2 = 0f;
                                        ResourceItemPerLevel2 = null;
                                    }
                                } else if (ResourceItemPerLevel3 == requirement2.m_resItem)
                                {
                                    if (requirement2.m_amountPerLevel >= 1)
                                    {
                                        requirement2.m_amountPerLevel = OriginalAmountPerLevel3;
                                        OriginalAmountPerLevel3 = 0;
                                        ScaledAmountPerLevel3 = 0f;
                                        ResourceItemPerLevel3 = null;
                                    }
                                } else if (ResourceItemPerLevel4 == requirement2.m_resItem && requirement2.m_amountPerLevel >= 1)
                                {
                                    requirement2.m_amountPerLevel = OriginalAmountPerLevel4;
                                    OriginalAmountPerLevel4 = 0;
                                    ScaledAmountPerLevel4 = 0f;
                                    ResourceItemPerLevel4 = null;
                                }
                            }
                        }
                    }
                    // Cleared before the rescale, so only a branch that matches the selection sets
                    // it again.
                    OverriddenItem = null;
                    // Branches on the floored level, as in the other postfixes; the level read
                    // here has not yet been raised by this craft.
                    if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) < MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With multiplier 2, middle 50 and level 25: 2 − 0.5 × 1 = 1.5, so an
                        // original of 2 becomes 3.0 for the next craft.
                        float costMultiplier = MoreSkills_Config.CraftingLevelMultiplier.Value - craftingLevel / 100f * (100f / MoreSkills_Config.CraftingMiddleLevel.Value) * (MoreSkills_Config.CraftingLevelMultiplier.Value - 1f);
                        foreach (Recipe recipe3 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe3 != null && recipe3.m_item != null)
                            {
                                // Guards the division by zero at a middle level of 0 and leaves
                                // OverriddenItem null.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 0f)
                                {
                                    break;
                                }
                                // Matches the recipe still selected after crafting.
                                if (recipe3.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the next restore pass finds this recipe.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement in recipe3.m_resources)
                                    {
                                        if (requirement == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 is normally free here because the restore above
                                        // freed it.
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement.m_resItem;
                                                OriginalAmount1 = requirement.m_amount;
                                                // An original of 2 at factor 1.5 gives 3.0.
                                                ScaledAmount1 = OriginalAmount1 * costMultiplier;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    // Truncation: an original of 7 at factor 1.5 gives
                                                    // 10.5, written as 10.
                                                    requirement.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement.m_resItem;
                                                OriginalAmount2 = requirement.m_amount;
                                                ScaledAmount2 = OriginalAmount2 * costMultiplier;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement.m_resItem;
                                                OriginalAmount3 = requirement.m_amount;
                                                ScaledAmount3 = OriginalAmount3 * costMultiplier;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement.m_amount >= 1)
                                        {
                                            // Slot 4 takes the fourth requirement with a nonzero
                                            // cost.
                                            ResourceItem4 = requirement.m_resItem;
                                            OriginalAmount4 = requirement.m_amount;
                                            ScaledAmount4 = OriginalAmount4 * costMultiplier;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // Per-level costs are scaled by the same factor, in their
                                        // own slots.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement.m_resItem;
                                                OriginalAmountPerLevel1 = requirement.m_amountPerLevel;
                                                // A per-level original of 4 at factor 1.5 gives 6.0.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 * costMultiplier;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement.m_resItem;
                                                OriginalAmountPerLevel2 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 * costMultiplier;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement.m_resItem;
                                                OriginalAmountPerLevel3 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 * costMultiplier;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement.m_resItem;
                                                OriginalAmountPerLevel4 = requirement.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 * costMultiplier;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) > MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Recomputed; strictly above the middle level here.
                        float craftingLevel = Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f);
                        // With middle 50, divider 4 and level 75: 1 + 0.5 × 3 = 2.5, so an
                        // original of 10 becomes 4.0.
                        float costDivisor = 1f + (craftingLevel - MoreSkills_Config.CraftingMiddleLevel.Value) / 100f * (100f / (100f - MoreSkills_Config.CraftingMiddleLevel.Value)) * (MoreSkills_Config.CraftingLevelDivider.Value - 1f);
                        foreach (Recipe recipe4 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe4 != null && recipe4.m_item != null)
                            {
                                // Guards the division by zero at a middle level of 100.
                                if (MoreSkills_Config.CraftingMiddleLevel.Value == 100f)
                                {
                                    break;
                                }
                                // Matches the recipe still selected after crafting.
                                if (recipe4.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement2 in recipe4.m_resources)
                                    {
                                        if (requirement2 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe keeps its stored costs.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        // Slot 1 goes to the first requirement with a nonzero
                                        // m_amount.
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement2.m_resItem;
                                                OriginalAmount1 = requirement2.m_amount;
                                                // With divisor 2.5, an original of 10 gives 4.0.
                                                ScaledAmount1 = OriginalAmount1 / costDivisor;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    // With divisor 2.5, an original of 2 gives 0.8,
                                                    // raised to 1.
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement2.m_resItem;
                                                OriginalAmount2 = requirement2.m_amount;
                                                ScaledAmount2 = OriginalAmount2 / costDivisor;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement2.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement2.m_resItem;
                                                OriginalAmount3 = requirement2.m_amount;
                                                ScaledAmount3 = OriginalAmount3 / costDivisor;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement2.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement2.m_amount >= 1)
                                        {
                                            // Slot 4 goes to the fourth requirement with a nonzero
                                            // cost.
                                            ResourceItem4 = requirement2.m_resItem;
                                            OriginalAmount4 = requirement2.m_amount;
                                            ScaledAmount4 = OriginalAmount4 / costDivisor;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement2.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement2.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        // The per-level chain uses the same divisor.
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement2.m_resItem;
                                                OriginalAmountPerLevel1 = requirement2.m_amountPerLevel;
                                                // A per-level original of 5 with divisor 2.5 gives
                                                // 2.0.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1 / costDivisor;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement2.m_resItem;
                                                OriginalAmountPerLevel2 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2 / costDivisor;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement2.m_resItem;
                                                OriginalAmountPerLevel3 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3 / costDivisor;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement2.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 is the last per-level slot.
                                                ResourceItemPerLevel4 = requirement2.m_resItem;
                                                OriginalAmountPerLevel4 = requirement2.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4 / costDivisor;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement2.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement2.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if (Mathf.Floor(MoreSkills_Instances._player.GetSkillFactor(CraftingSkill) * 100f + 0.0001f) == MoreSkills_Config.CraftingMiddleLevel.Value)
                    {
                        // Midpoint branch after crafting: no guard, since nothing is divided.
                        foreach (Recipe recipe5 in MoreSkills_Instances._objectDB.m_recipes)
                        {
                            if (recipe5 != null && recipe5.m_item != null)
                            {
                                // Matches the recipe still selected after crafting.
                                if (recipe5.m_item == MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item)
                                {
                                    // Recorded so the unchanged costs are restored and their slots
                                    // freed on the next pass.
                                    OverriddenItem = MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item;
                                    foreach (Piece.Requirement requirement3 in recipe5.m_resources)
                                    {
                                        if (requirement3 == null)
                                        {
                                            continue;
                                        }
                                        // The "$item_bronze" recipe claims no slots.
                                        if (MoreSkills_Instances._inventoryGui.m_selectedRecipe.Key.m_item.m_itemData.m_shared.m_name == "$item_bronze")
                                        {
                                            break;
                                        }
                                        if (ResourceItem1 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem1 = requirement3.m_resItem;
                                                OriginalAmount1 = requirement3.m_amount;
                                                // Copies the original; the cost stays the same
                                                // number.
                                                ScaledAmount1 = OriginalAmount1;
                                                if (ScaledAmount1 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount1;
                                                }
                                            }
                                        } else if (ResourceItem2 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem2 = requirement3.m_resItem;
                                                OriginalAmount2 = requirement3.m_amount;
                                                ScaledAmount2 = OriginalAmount2;
                                                if (ScaledAmount2 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount2;
                                                }
                                            }
                                        } else if (ResourceItem3 == null)
                                        {
                                            if (requirement3.m_amount >= 1)
                                            {
                                                ResourceItem3 = requirement3.m_resItem;
                                                OriginalAmount3 = requirement3.m_amount;
                                                ScaledAmount3 = OriginalAmount3;
                                                if (ScaledAmount3 < 1f)
                                                {
                                                    requirement3.m_amount = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amount = (int)ScaledAmount3;
                                                }
                                            }
                                        } else if (ResourceItem4 == null && requirement3.m_amount >= 1)
                                        {
                                            // Slot 4 holds an unchanged copy.
                                            ResourceItem4 = requirement3.m_resItem;
                                            OriginalAmount4 = requirement3.m_amount;
                                            ScaledAmount4 = OriginalAmount4;
                                            if (ScaledAmount4 < 1f)
                                            {
                                                requirement3.m_amount = 1;
                                            }
                                            else
                                            {
                                                requirement3.m_amount = (int)ScaledAmount4;
                                            }
                                        }
                                        if (ResourceItemPerLevel1 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel1 = requirement3.m_resItem;
                                                OriginalAmountPerLevel1 = requirement3.m_amountPerLevel;
                                                // Per-level value copied unchanged.
                                                ScaledAmountPerLevel1 = OriginalAmountPerLevel1;
                                                if (ScaledAmountPerLevel1 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel1;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel2 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel2 = requirement3.m_resItem;
                                                OriginalAmountPerLevel2 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel2 = OriginalAmountPerLevel2;
                                                if (ScaledAmountPerLevel2 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel2;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel3 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                ResourceItemPerLevel3 = requirement3.m_resItem;
                                                OriginalAmountPerLevel3 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel3 = OriginalAmountPerLevel3;
                                                if (ScaledAmountPerLevel3 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel3;
                                                }
                                            }
                                        } else if (ResourceItemPerLevel4 == null)
                                        {
                                            if (requirement3.m_amountPerLevel >= 1)
                                            {
                                                // Per-level slot 4 holds an unchanged copy.
                                                ResourceItemPerLevel4 = requirement3.m_resItem;
                                                OriginalAmountPerLevel4 = requirement3.m_amountPerLevel;
                                                ScaledAmountPerLevel4 = OriginalAmountPerLevel4;
                                                if (ScaledAmountPerLevel4 < 1f)
                                                {
                                                    requirement3.m_amountPerLevel = 1;
                                                }
                                                else
                                                {
                                                    requirement3.m_amountPerLevel = (int)ScaledAmountPerLevel4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The skill is raised by the counted total times
                    // CraftingSkillIncreaseMultiplier, divided by 10. Requirements costing 3 and 2
                    // with one per-level cost of 1 give 6, and at a multiplier of 1.5 the call
                    // passes 0.9. A recipe whose requirements all add nothing passes 0.
                    MoreSkills_Instances._player.RaiseSkill(CraftingSkill, CraftSkillInc * MoreSkills_Config.CraftingSkillIncreaseMultiplier.Value / 10f);
                    // Reset right after use, so the next craft starts counting from 0 and no total
                    // carries over between crafts.
                    CraftSkillInc = 0f;
                }
            }
        }
    }
}
