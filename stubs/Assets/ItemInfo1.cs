// Stands in for the Optimized ScrollView Adapter example's ItemInfo1: a scroll-list item's data.
using System;
using UnityEngine;

namespace OSA.SocialIntegration.Examples
{
    public class ItemInfo1 : MonoBehaviour
    {
        [Serializable]
        public class ItemData
        {
            public string name;
            public string text;
        }

        public ItemData data = new ItemData();
    }
}
