// A stand-in for UnityScript's Array, written from the scripts' own calls; it is not Unity's.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        public Array(params object[] items) => this.items.AddRange(items);

        public Array(ICollection collection)
        {
            foreach (object item in collection)
                items.Add(item);
        }

        /// <summary>
        /// Indexing only reads in this stub, while UnityScript's Array also lets an element be set
        /// by index.
        /// </summary>
        public object this[int index] => items[index];
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Unshift(object item) => items.Insert(0, item);
        public void Clear() => items.Clear();

        public System.Array ToBuiltin(System.Type type)
        {
            System.Array typed = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
                typed.SetValue(items[i], i);
            return typed;
        }
    }
}
