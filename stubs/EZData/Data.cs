// Data-binding replacement: the data side of EZData (contexts, properties, collections and the
// variable context), called members only. A Property<T> keeps its value and tells its listeners
// when it changes; a Collection<T> keeps its items and tells its listeners.
using System;
using System.Collections.Generic;

namespace EZData
{
    public delegate void NotifyPropertyChanged();

    public delegate void ItemInsertedDelegate(int position, Context insertedItem);

    public delegate void ItemRemovedDelegate(int position);

    public delegate void ItemsClearedDelegate();

    /// <summary>
    /// A bindable object: bindings find its "…Property" members by name.
    /// </summary>
    public class Context
    {
    }

    public abstract class Property
    {
        public event NotifyPropertyChanged OnChange;

        internal abstract object ObjectValue { get; }

        public void SetValue(object value)
        {
            SetObjectValue(value);
        }

        internal abstract void SetObjectValue(object value);

        protected void RaiseChange()
        {
            if (OnChange != null)
            {
                OnChange();
            }
        }
    }

    public class Property<T> : Property
    {
        private T _value;

        public T GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Listeners hear only a value that differs from the held one.
        /// </summary>
        public void SetValue(T value)
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
            {
                return;
            }
            _value = value;
            RaiseChange();
        }

        internal override object ObjectValue
        {
            get { return _value; }
        }

        internal override void SetObjectValue(object value)
        {
            SetValue((T)value);
        }
    }

    /// <summary>
    /// Items of a list. Insert and remove events fire before the list changes, so a handler
    /// still reads the old count.
    /// </summary>
    public abstract class Collection
    {
        public event ItemInsertedDelegate OnItemInsert;
        public event ItemRemovedDelegate OnItemRemove;
        internal event ItemsClearedDelegate OnItemsClear;

        public abstract int ItemsCount { get; }

        internal abstract Context GetBaseItem(int index);

        protected void RaiseInsert(int position, Context item)
        {
            if (OnItemInsert != null)
            {
                OnItemInsert(position, item);
            }
        }

        protected void RaiseRemove(int position)
        {
            if (OnItemRemove != null)
            {
                OnItemRemove(position);
            }
        }

        protected void RaiseClear()
        {
            if (OnItemsClear != null)
            {
                OnItemsClear();
            }
        }
    }

    public class Collection<T> : Collection where T : Context
    {
        private readonly List<T> _items = new List<T>();

        public Collection()
        {
        }

        /// <summary>
        /// The flag is taken as the callers pass it; no selection is kept, so nothing reads it.
        /// </summary>
        public Collection(bool autoSelect)
        {
        }

        /// <summary>
        /// The live list: a caller may remove one item while enumerating if it stops right after.
        /// </summary>
        public IEnumerable<T> Items
        {
            get { return _items; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public override int ItemsCount
        {
            get { return _items.Count; }
        }

        public T GetItem(int index)
        {
            return _items[index];
        }

        internal override Context GetBaseItem(int index)
        {
            return _items[index];
        }

        public void Add(T item)
        {
            RaiseInsert(_items.Count, item);
            _items.Add(item);
        }

        public void Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index >= 0)
            {
                Remove(index);
            }
        }

        public void Remove(int position)
        {
            RaiseRemove(position);
            _items.RemoveAt(position);
        }

        public void Clear()
        {
            RaiseClear();
            _items.Clear();
        }
    }

    /// <summary>
    /// Holds one context (or none); a binding path steps through it by the member name without the
    /// "EzVariableContext" suffix.
    /// </summary>
    public class VariableContext<T> : VariableContext where T : Context
    {
        private T _value;

        public VariableContext(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (ReferenceEquals(_value, value))
                {
                    return;
                }
                _value = value;
                RaiseChange();
            }
        }

        internal override Context BaseValue
        {
            get { return _value; }
        }
    }

    public abstract class VariableContext
    {
        internal event NotifyPropertyChanged OnChange;

        internal abstract Context BaseValue { get; }

        protected void RaiseChange()
        {
            if (OnChange != null)
            {
                OnChange();
            }
        }
    }
}

namespace EZData.Generated
{
    // The client names this namespace in a using; nothing in it is called.
    internal static class GeneratedNamespace
    {
    }
}
