// Data-binding replacement: the binding components of EZData's UI side, called members only. A
// data context component holds an EZData.Context; a binding finds the nearest one up the
// hierarchy, resolves its Path there by member names and keeps its widget in step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using EZData;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the context of the bindings below it. A path step "Title" reads the member
/// "TitleProperty", "TitleEzVariableContext" or "Title" (in that order) of the current object;
/// every step but the last goes into the context that member holds.
/// </summary>
public class NguiDataContext : MonoBehaviour
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    private Context _context;

    public Context Context
    {
        get { return _context; }
    }

    /// <summary>
    /// Bindings below that have already started bind again to the new context.
    /// </summary>
    public void SetContext(Context context)
    {
        _context = context;
        foreach (var binding in GetComponentsInChildren<NguiBinding>(true))
        {
            binding.UpdateBinding();
        }
    }

    public Property<T> FindProperty<T>(string path, NguiBinding binding)
    {
        return FindMember(path, binding) as Property<T>;
    }

    public Collection FindCollection(string path, NguiBinding binding)
    {
        return FindMember(path, binding) as Collection;
    }

    internal Property FindAnyProperty(string path, NguiBinding binding)
    {
        return FindMember(path, binding) as Property;
    }

    /// <summary>
    /// The last step names a method of the context: a delegate to it, whatever its parameters.
    /// </summary>
    internal Delegate FindCommand(string path, NguiBinding binding)
    {
        int dot = path.LastIndexOf('.');
        object target = dot < 0 ? _context : FindMember(path.Substring(0, dot), binding, true);
        if (target == null)
        {
            return null;
        }
        string name = path.Substring(dot + 1);
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(name, Members);
            if (method != null)
            {
                var types = method.GetParameters().Select(p => p.ParameterType).Concat(new[] { method.ReturnType });
                return Delegate.CreateDelegate(Expression.GetDelegateType(types.ToArray()), target, method);
            }
        }
        return null;
    }

    /// <summary>
    /// Walks the path. A property or variable context passed on the way is watched by the binding,
    /// which binds again when it changes. With intoLast the last step is also entered.
    /// </summary>
    private object FindMember(string path, NguiBinding binding, bool intoLast = false)
    {
        if (_context == null || string.IsNullOrEmpty(path))
        {
            return null;
        }
        object current = _context;
        string[] steps = path.Split('.');
        for (int i = 0; i < steps.Length; i++)
        {
            object member = ReadMember(current, steps[i] + "Property") ?? ReadMember(current, steps[i] + "EzVariableContext") ?? ReadMember(current, steps[i]);
            if (i == steps.Length - 1 && !intoLast)
            {
                return member;
            }
            var property = member as Property;
            var variable = member as VariableContext;
            if (property != null)
            {
                binding.Watch(property);
                member = property.ObjectValue;
            }
            else if (variable != null)
            {
                binding.Watch(variable);
                member = variable.BaseValue;
            }
            if (member == null)
            {
                return null;
            }
            current = member;
        }
        return current;
    }

    private static object ReadMember(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(name, Members);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                return property.GetValue(target, null);
            }
            FieldInfo field = type.GetField(name, Members);
            if (field != null)
            {
                return field.GetValue(target);
            }
        }
        return null;
    }
}

public class NguiRootContext : NguiDataContext
{
}

/// <summary>
/// The context of one list item (or of a control's instantiated prefab).
/// </summary>
public class NguiItemDataContext : NguiDataContext
{
}

/// <summary>
/// Base of all bindings: binds in Start, again when its context changes, and lets go in OnDestroy.
/// Bind and Unbind come in pairs; OnChange brings the widget in step with the bound value.
/// </summary>
public class NguiBinding : MonoBehaviour
{
    public string Path;

    private bool _started;
    private readonly List<Action> _unwatch = new List<Action>();

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        _started = true;
        UpdateBinding();
    }

    protected virtual void OnDestroy()
    {
        Unbind();
    }

    internal void UpdateBinding()
    {
        if (!_started)
        {
            return;
        }
        Unbind();
        Bind();
        OnChange();
    }

    protected virtual void Bind()
    {
    }

    protected virtual void Unbind()
    {
        foreach (var unwatch in _unwatch)
        {
            unwatch();
        }
        _unwatch.Clear();
    }

    protected virtual void OnChange()
    {
    }

    /// <summary>
    /// The nearest data context on this object or above it.
    /// </summary>
    protected NguiDataContext GetContext(string path)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            var context = t.GetComponent<NguiDataContext>();
            if (context != null)
            {
                return context;
            }
        }
        return null;
    }

    internal void Watch(Property property)
    {
        NotifyPropertyChanged handler = UpdateBinding;
        property.OnChange += handler;
        _unwatch.Add(() => property.OnChange -= handler);
    }

    internal void Watch(VariableContext variable)
    {
        NotifyPropertyChanged handler = UpdateBinding;
        variable.OnChange += handler;
        _unwatch.Add(() => variable.OnChange -= handler);
    }
}

/// <summary>
/// Shows the bound value, whatever its type, as the text of the label on the same object.
/// </summary>
public class NguiTextBinding : NguiBinding
{
    private Property _property;
    private UILabelBase _label;

    public override void Awake()
    {
        base.Awake();
        _label = GetComponent<UILabelBase>();
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _property = context == null ? null : context.FindAnyProperty(Path, this);
        if (_property != null)
        {
            _property.OnChange += OnChange;
        }
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
            _property = null;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_label != null && _property != null)
        {
            object value = _property.ObjectValue;
            _label.text = value == null ? string.Empty : value.ToString();
        }
    }
}

/// <summary>
/// Binds a Property&lt;bool&gt;; by default the value sets this object active.
/// </summary>
public class NguiBooleanBinding : NguiBinding
{
    private Property<bool> _property;

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _property = context == null ? null : context.FindProperty<bool>(Path, this);
        if (_property != null)
        {
            _property.OnChange += OnChange;
        }
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
            _property = null;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property != null)
        {
            ApplyNewValue(_property.GetValue());
        }
    }

    protected virtual void ApplyNewValue(bool newValue)
    {
        gameObject.SetActive(newValue);
    }
}

/// <summary>
/// Binds a Property&lt;Texture2D&gt; to the UITexture on the same object; the widget is enabled only
/// while there is an image.
/// </summary>
public class NguiImageBinding : NguiBinding
{
    private Property<Texture2D> _texture;
    private UITexture _uiTexture;

    protected virtual UIWidget Widget
    {
        get { return _uiTexture; }
    }

    protected virtual bool HasValue
    {
        get { return _texture != null && _texture.GetValue() != null; }
    }

    public override void Awake()
    {
        base.Awake();
        _uiTexture = GetComponent<UITexture>();
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _texture = context == null ? null : context.FindProperty<Texture2D>(Path, this);
        if (_texture != null)
        {
            _texture.OnChange += OnChange;
        }
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_texture != null)
        {
            _texture.OnChange -= OnChange;
            _texture = null;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_uiTexture != null && _texture != null)
        {
            _uiTexture.mainTexture = _texture.GetValue();
        }
        if (Widget != null)
        {
            Widget.enabled = HasValue;
        }
    }
}

/// <summary>
/// Path names a method of the context; a click on this object (the OnClick message) calls it.
/// Subclasses whose command takes arguments call _command themselves.
/// </summary>
public class NguiCommandBinding : NguiBinding
{
    protected Delegate _command;

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _command = context == null || string.IsNullOrEmpty(Path) ? null : context.FindCommand(Path, this);
    }

    protected override void Unbind()
    {
        base.Unbind();
        _command = null;
    }

    private void OnClick()
    {
        if (_command != null)
        {
            _command.DynamicInvoke();
        }
    }
}

/// <summary>
/// Path names a GameObject property of the context (a control's "…GameObject", "Spot", "Arrow" …
/// that the view fills): it is given this object.
/// </summary>
public class NguiGameObjectBinding : NguiBinding
{
    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        var property = context == null ? null : context.FindProperty<GameObject>(Path, this);
        if (property != null)
        {
            property.SetValue(gameObject);
        }
    }
}

/// <summary>
/// Binds a Collection: one copy of ItemTemplate per item, under this object, each with an
/// NguiItemDataContext holding its item. Subclasses that override the item events replace this.
/// </summary>
public class NguiItemsSourceBinding : NguiBinding
{
    public GameObject ItemTemplate;

    protected Collection _collection;
    private readonly List<GameObject> _instances = new List<GameObject>();

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _collection = context == null ? null : context.FindCollection(Path, this);
        if (_collection == null)
        {
            return;
        }
        _collection.OnItemInsert += OnItemInsert;
        _collection.OnItemRemove += OnItemRemove;
        _collection.OnItemsClear += OnItemsClear;
        for (int i = 0; i < _collection.ItemsCount; i++)
        {
            AddInstance(i, _collection.GetBaseItem(i));
        }
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection.OnItemRemove -= OnItemRemove;
            _collection.OnItemsClear -= OnItemsClear;
            _collection = null;
        }
        RemoveInstances();
    }

    protected virtual void OnItemInsert(int position, Context item)
    {
        AddInstance(position, item);
    }

    protected virtual void OnItemRemove(int position)
    {
        if (position < _instances.Count)
        {
            Destroy(_instances[position]);
            _instances.RemoveAt(position);
        }
    }

    protected virtual void OnItemsClear()
    {
        RemoveInstances();
    }

    private void AddInstance(int position, Context item)
    {
        if (ItemTemplate == null)
        {
            return;
        }
        var instance = Object.Instantiate(ItemTemplate);
        instance.transform.parent = transform;
        instance.transform.localScale = Vector3.one;
        instance.AddComponent<NguiItemDataContext>().SetContext(item);
        _instances.Insert(position, instance);
    }

    private void RemoveInstances()
    {
        foreach (var instance in _instances)
        {
            Destroy(instance);
        }
        _instances.Clear();
    }
}
