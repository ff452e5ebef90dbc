/*
 * Reuses instances of T. A stack holds free items, built by the factory up front and on demand,
 * and a dictionary records each item handed out until ReleaseItem moves it back to the stack.
 */
using System;
using System.Collections.Generic;

namespace SolvaVo.Collections
{
    public class ObjectPool<T> {
        private Stack<T> stack;
        private Dictionary<T, T> lookup;
        private Func<T> factoryFunc;
        
        public ObjectPool(Func<T> factoryFunc, int initialSize) {
            this.factoryFunc = factoryFunc;
            this.stack = new Stack<T>(initialSize);
            this.lookup = new Dictionary<T, T>(initialSize);
            this.Warm(initialSize);
        }
        
        private void Warm(int capacity) {
            for (var i = 0; i < capacity; i++) {
                this.CreateContainer();
            }
        }

        private T CreateContainer() {
            var item = this.factoryFunc();
            this.stack.Push(item);
            return item;
        }

        public T GetItem() {
            T item;
            if (this.stack.Count == 0)
                item = this.factoryFunc();
            else
                item = this.stack.Pop();
            // Add throws if the item is already out, as when the factory returns a shared
            // instance, or if the item is null.
            this.lookup.Add(item, item);
            return item;
        }

        public List<T> GetItems(int count)
        {
            List<T> items = new List<T>(count);
            T item;
            // Example: a pool with initialSize 2 asked for 3 items pops both warmed items and
            // builds one more, leaving Count 0 and CountUsedItems 3.
            for (int i = 0; i < count; i++)
            {
                if (this.stack.Count == 0)
                    item = this.factoryFunc();
                else
                    item = this.stack.Pop();
                this.lookup.Add(item, item);
                items.Add(item);
            }

            return items;
        }

        public void ReleaseItem(object item) {
            this.ReleaseItem((T)item);
        }

        public void ReleaseItem(T item) {
            // The indexer throws for an item this pool never handed out or has already taken back,
            // so a double release fails before the stack changes.
            var value = this.lookup[item];
            this.lookup.Remove(item);
            this.stack.Push(value);
        }

        public int Count {
            get {
                return this.stack.Count;
            }    
        }

        public int CountUsedItems {
            get {
                return this.lookup.Count;
            }
        }
    }
}
