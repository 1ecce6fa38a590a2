/*
 * Keeps item counts in persistent save storage and uses the inspector-configured categories only
 * to decide which item ids exist. AddItem, RemoveItem and GetItemCount each scan the categories in
 * order for the first item with a matching id, then read or write the integer saved under that id;
 * unknown ids are logged and ignored. A successful change is reported to analytics with the active
 * scene name and then raised as a static event carrying the id and the requested amount. GetKeys
 * exposes one integer save key per configured item, which tells the save system which keys this
 * manager owns.
 */
using System;
using System.Collections.Generic;
using SCore;
using SCore.Service;
using EllaNex.Saves;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace EllaNex.Inventory
{
    /// <summary>
    /// Component that only carries an item id; the same id is the save-storage key for that item's
    /// count.
    /// </summary>
    public class InventoryItem : MonoBehaviour
    {
        public string id;
    }

    [Serializable]
    public class InventoryCategory
    {
        public string name;
        public InventoryItem[] items;
    }

    public class InventoryManager : MonoBehaviourSingleton<InventoryManager>, ISaveKeys
    {
        public InventoryCategory[] categories;

        /// <summary>
        /// Static, so the init guard and OnInitActions run once per app session even if another
        /// InventoryManager starts later.
        /// </summary>
        private static bool isInited = false;

        public UnityEvent OnInitActions;
        public static event Action<string,int> OnItemAdded;
        public static event Action<string,int> OnItemRemoved;

        void Start()
        {
            Init();
        }

        void Init()
        {
            if (!isInited)
            {

                Debug.Log("InventoryManager: Successfully inited!");
                isInited = true;

                OnInitActions.Invoke();

            }
            else
            {
                Debug.LogWarning("ResourceManager: already inited!");
            }

        }


        public static void AddItem(string _id, int _amount, string reason = "")
        {

            // Zero and negative amounts are rejected before any lookup, so OnItemAdded never fires
            // with a non-positive amount.
            if (_amount <= 0)
            {
                Debug.LogError("InventoryManager.AddItem(): Amount can't be less then 1");
                return;
            }

            foreach (var category in Instance.categories)
            {
                foreach (var item in category.items)
                {
                    if (item.id == _id)
                    {
                        // The total is read, changed and written back under the item id, e.g. a
                        // stored 4 plus 3 saves 7.
                        var currentResourceValue = SaveStorageManager.GetInt(_id);
                        currentResourceValue += _amount;
                        SaveStorageManager.SetInt(_id, currentResourceValue);

                        Debug.Log("InventoryManager.AddItem(): Resource [" + _id + "] amount now is [" + currentResourceValue + "]");
                        AnalyticsManager.ResourceAdd(_id, _amount, _id, reason, SceneManager.GetActiveScene().name);
                        if (OnItemAdded != null) OnItemAdded(_id, _amount);
                        return;
                    }
                }
            }




            Debug.LogError("InventoryManager.AddItem(): There are no item with id [" + _id + "]");
        }

        public static void RemoveItem(string _id, int _amount, string reason = "")
        {

            if (_amount <= 0)
            {
                // Same positive-amount rule as AddItem, so OnItemRemoved never fires with zero or
                // less.
                Debug.LogError("InventoryManager.AddItem(): Amount can't be less then 1");
                return;
            }
            foreach (var category in Instance.categories)
            {
                foreach (var item in category.items)
                {
                    if (item.id == _id)
                    {
                        var currentResourceValue = SaveStorageManager.GetInt(_id);


                        // Counts are clamped at zero: with 3 stored, removing 5 saves 0, yet
                        // analytics and OnItemRemoved still receive 5.
                        currentResourceValue -= _amount;
                        if (currentResourceValue < 0)
                        {
                            currentResourceValue = 0;
                        }
                        SaveStorageManager.SetInt(_id, currentResourceValue);

                        Debug.Log("InventoryManager.RemoveItem(): Resource [" + _id + "] amount now is [" + currentResourceValue + "]");
                        AnalyticsManager.ResourceRemove(_id, _amount, _id, reason, SceneManager.GetActiveScene().name);
                        if (OnItemRemoved != null) OnItemRemoved(_id, _amount);
                        return;
                    }
                }
            }
            Debug.LogError("InventoryManager.RemoveItem(): There are no item with id [" + _id + "]");
        }

        public static int GetItemCount(string _itemID)
        {
            foreach (var category in Instance.categories)
            {
                foreach (var item in category.items)
                {
                    if (item.id == _itemID)
                    {
                        // The count comes from save storage, not from the InventoryItem component.
                        return SaveStorageManager.GetInt(_itemID);
                    }
                }
            }

            Debug.LogError("Couldn't found item with id [" + _itemID + "]");
            // -1 marks an unknown id, so callers can tell it apart from a real count of zero.
            return -1;
        }


        public static InventoryItem GetInventoryItem(string _itemID)
        {
            foreach (var category in Instance.categories)
            {
                foreach (var item in category.items)
                {
                    if (item.id == _itemID)
                    {
                        // Returns the first configured component with this id, searching
                        // categories in order.
                        return item;
                    }
                }
            }
            Debug.LogError("There are no item with id [" + _itemID + "]. Please, set up item in InventoryManager");
            return null;
        }

        public static InventoryCategory  GetCategory(string categoryName )
        {
            foreach (var category in Instance.categories)
            {
                if(categoryName ==category.name)
                    return category;
            }

            Debug.LogError("There are no category with name [" + categoryName + "]");
            return null;
        }

        /// <summary>
        /// Builds one Int key per configured item across all categories in category order; an id
        /// listed twice yields two keys.
        /// </summary>
        public SaveKey[] GetKeys()
        {
            List<SaveKey> keys = new List<SaveKey>();

            foreach (var category in categories)
            {
                foreach (var item in category.items)
                {
                    keys.Add(new SaveKey{key = item.id,keyType = KeyType.Int});
                }
            }
            return keys.ToArray();
        }
    }
}
