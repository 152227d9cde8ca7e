/*
 * Holds a list of named entries for editor GUI use, keeping a plain name list beside the items so
 * both share indices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVelEditor
{
    public class GuiList<T>
    {
        public class Item
        {
            public string name;
            public string value;
            public bool selected;
            public T id;
        }
        /// <summary>
        /// Only Add keeps names and items aligned; editing either list directly breaks the index
        /// match.
        /// </summary>
        public List<string> names = new List<string>();
        public List<Item> items = new List<Item>();
        public int currentIndex = 0;

        public void Add(string name, T id, bool selected = false, string value = "")
        {
            names.Add(name);
            var item = new Item();
            item.name = name;
            item.id = id;
            item.value = value;
            item.selected = selected;
            items.Add(item);
        }

        public T GetId(int index) => items[index].id;
        public bool IsSelected(int index) => items[index].selected;
        public string GetValue(int index) => items[index].value;
        /// <summary>
        /// Reads the entry at currentIndex, which starts at 0, so it throws on an empty list.
        /// </summary>
        public T GetId() => items[currentIndex].id;
        public Item GetItem(int index) => items[index];
        public int count => items.Count;

    }
}
