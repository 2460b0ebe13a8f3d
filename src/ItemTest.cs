/*
 * Holds an item type chosen in the inspector and publishes the most recently awakened instance
 * through a static property.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ItemTest : MonoBehaviour
    {
        public static ItemTest Instance { get; private set; }

        public CoinManager.Type TestItem;

        private void Awake()
        {
            Instance = this;
        }
    }
}
