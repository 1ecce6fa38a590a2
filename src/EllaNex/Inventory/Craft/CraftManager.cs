/*
 * Defines crafting recipes as inspector data and turns a recipe into inventory changes through
 * InventoryManager. A recipe pairs one output item and amount with ingredient items and amounts.
 * GetRecipe finds it by the output item's id, IsCraftAvaliable compares every ingredient against
 * InventoryManager.GetItemCount, and Craft, only after that check passes, removes each ingredient,
 * adds the output and raises OnRecipeCrafted. Every lookup goes through the singleton Instance, so
 * a CraftManager must exist before these static methods run.
 */
using System;
using SCore;
using SCore.Service;
using EllaNex.Saves;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using EllaNex.Inventory;

namespace EllaNex.Inventory.Craft
{
    [Serializable]
    public class RecipeItem
    {
        public InventoryItem item;
        public int amount;
    }

    [Serializable]
    public class CraftRecipe
    {
        public RecipeItem itemToCraft;
        public RecipeItem[] items;
    }

    public class CraftManager : MonoBehaviourSingleton<CraftManager>
    {
        public UnityEvent OnInitActions;
        public CraftRecipe[] craftRecipes;

        public static event Action<string> OnRecipeCrafted;

        /// <summary>
        /// Linear scan that returns the first recipe whose output id matches, so later recipes with
        /// the same output are never reached; logs and returns null when nothing matches.
        /// </summary>
        public static CraftRecipe GetRecipe(string itemID)
        {
            foreach (var recipe in Instance.craftRecipes)
            {
                if(recipe.itemToCraft.item.id == itemID)
                    return recipe;
            }

            Debug.Log("There are no recipe for item with id [" + itemID + "]");
            return null;
        }

        public static bool IsCraftAvaliable(string itemID)
        {
            var recipe = GetRecipe(itemID);
            if (recipe != null)
            {
                for (int i = 0; i < recipe.items.Length; i++)
                {
                    // One short ingredient fails the whole check, e.g. a recipe needing 2 of an
                    // item with 1 in stock returns false.
                    if (recipe.items[i].amount > InventoryManager.GetItemCount(recipe.items[i].item.id))
                    {
                        return false;
                    }
                }
                return true;
            }

            Debug.LogError("There are no craft recipe for item with id [" + itemID + "]");
            return false;
        }

        public static bool Craft(string itemID)
        {
            Debug.Log("CraftManager: Craft()");
            if (IsCraftAvaliable(itemID))
            {
                var recipe = GetRecipe(itemID);
                for (int i = 0; i < recipe.items.Length; i++)
                {
                    // Ingredients are removed before the output is added, and each removal passes
                    // the reason "craft" on to inventory analytics.
                    InventoryManager.RemoveItem(recipe.items[i].item.id, recipe.items[i].amount, "craft");
                }
                var resourceInventoryCount = SaveStorageManager.GetInt(itemID);
                InventoryManager.AddItem(itemID, recipe.itemToCraft.amount);
                if(OnRecipeCrafted!=null)OnRecipeCrafted(itemID);

                Debug.Log("CraftManager: Successfully crafted [itemID: "+itemID+"]");



                return true;
            }

            Debug.LogError("Not enoug items to craft an item with id [" + itemID + "]");
            return false;
        }


    }
}
