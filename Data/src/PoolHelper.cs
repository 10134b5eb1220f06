using System;
using System.Collections.Generic;

/// <summary>
/// Pool of reusable objects. Pop takes a free object (or creates one) and calls onPop; Push calls
/// onPush and keeps the object for later, or destroys it when the pool already holds maxSize free
/// objects.
/// </summary>
public class PoolHelper<T> where T : class
{
    private readonly Action<T> _onPush;
    private readonly Action<T> _onPop;
    private readonly Func<T> _create;
    private readonly Action<T> _destroy;
    private readonly int _maxSize;
    private readonly Stack<T> _free = new Stack<T>();

    public PoolHelper(Action<T> onPush, Action<T> onPop, Func<T> create, Action<T> destroy, int maxSize)
    {
        _onPush = onPush;
        _onPop = onPop;
        _create = create;
        _destroy = destroy;
        _maxSize = maxSize;
    }

    /// <summary>
    /// Creates free objects until the pool holds count of them (at most maxSize).
    /// </summary>
    public void Prepare(int count)
    {
        count = Math.Min(count, _maxSize);
        while (_free.Count < count)
        {
            var item = _create();
            _onPush(item);
            _free.Push(item);
        }
    }

    public T Pop()
    {
        var item = _free.Count > 0 ? _free.Pop() : _create();
        _onPop(item);
        return item;
    }

    public void Push(T item)
    {
        if (item == null)
        {
            return;
        }
        _onPush(item);
        if (_free.Count < _maxSize)
        {
            _free.Push(item);
        }
        else
        {
            _destroy(item);
        }
    }

    public void PushAndNull(ref T item)
    {
        Push(item);
        item = null;
    }

    /// <summary>
    /// Destroys every free object. Objects still taken are not known to the pool.
    /// </summary>
    public void Clear()
    {
        while (_free.Count > 0)
        {
            _destroy(_free.Pop());
        }
    }
}
