// Stand-in for the game: the classes, fields and methods that the plug-in reads, patches or calls.
// The methods that Harmony patches do nothing of their own here; NoInlining keeps them patchable.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Skills
{
    public enum SkillType
    {
        None = 0
    }
}

public class Player : MonoBehaviour
{
    private readonly Dictionary<Skills.SkillType, float> m_skillLevels = new Dictionary<Skills.SkillType, float>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetLocalPlayer()
    {
    }

    public void SetSkillLevel(Skills.SkillType skill, float level)
    {
        m_skillLevels[skill] = level;
    }

    public float GetSkillLevel(Skills.SkillType skill)
    {
        m_skillLevels.TryGetValue(skill, out float level);
        return level;
    }

    public float GetSkillFactor(Skills.SkillType skill)
    {
        return GetSkillLevel(skill) / 100f;
    }

    /// <summary>
    /// RaiseSkill here adds the value straight onto the level; in the game the value is scaled and
    /// collected toward the next whole level.
    /// </summary>
    public void RaiseSkill(Skills.SkillType skill, float value)
    {
        SetSkillLevel(skill, GetSkillLevel(skill) + value);
    }
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public SharedData m_shared = new SharedData();

        public class SharedData
        {
            public string m_name;
        }
    }
}

public class Piece : MonoBehaviour
{
    public class Requirement
    {
        public ItemDrop m_resItem;

        public int m_amount;

        public int m_amountPerLevel;
    }
}

public class Recipe : Object
{
    public ItemDrop m_item;

    public Piece.Requirement[] m_resources = new Piece.Requirement[0];
}

public class ObjectDB : MonoBehaviour
{
    public List<Recipe> m_recipes = new List<Recipe>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
    }
}

public class InventoryGui : MonoBehaviour
{
    public KeyValuePair<Recipe, ItemDrop.ItemData> m_selectedRecipe;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Show()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Hide()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnSelectedRecipe()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnTabCraftPressed()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnTabUpgradePressed()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DoCrafting()
    {
    }
}
