/*
 * Shows the stored balance of one currency type in a UI Text and refreshes it whenever any balance
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.Currency
{
    [RequireComponent(typeof(Text))]
    public class UICurrencyField : MonoBehaviour 
    {
        public int currencyType;

        private Text textComponent;
    
        void Start () 
        {
            textComponent = GetComponent<Text>();    
            CurrencyManager.BalanceChangedEvent += OnBalanceChanged;        
            UpdateField();
        }
    
        void Update () 
        {
        }

        public void OnBalanceChanged()
        {
            UpdateField();
        }

        public void UpdateField()
        {         
          textComponent.text = CurrencyManager.GetBalance(currencyType).ToString();
        }

        void OnDestroy()
        {
            // The event is static, so without unsubscribing it would keep calling into this
            // destroyed component.
            CurrencyManager.BalanceChangedEvent -= OnBalanceChanged;        
        }
    }
}
