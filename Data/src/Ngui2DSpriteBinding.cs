/*
 * Binds a Sprite property from the data context to a UI2DSprite widget. Awake caches the widget
 * and its design-time size. Bind looks up the property at Path and subscribes OnChange, and Unbind
 * removes that subscription. Each change assigns the sprite and sets the widget's aspect ratio
 * from the sprite's rect, or from the cached size when no sprite is set, kept based on height.
 */
using System;
using EZData;
using UnityEngine;

/// <summary>
/// Г¬ы все равно строим его 2д спрайтом. но оставим это дл€ динамично редактируемых таблиц стоимостей построек.
/// </summary>
[Serializable]
[AddComponentMenu("NGUI/NData/2DSprite Binding")]
public class Ngui2DSpriteBinding : NguiImageBinding
{
    private Property<Sprite> _sprite;
    private UI2DSprite _ui2DSprite;
    private float width = 0.0f;
    private float height = 0.0f;
    protected override UIWidget Widget { get { return _ui2DSprite; } }

    protected override bool HasValue
    {
        get
        {
            return _sprite != null && _sprite.GetValue() != null;
        }
    }

    public override void Awake()
    {
        base.Awake();

        _ui2DSprite = this.gameObject.GetComponent<UI2DSprite>();

        if (_ui2DSprite)
        {
            // The design-time size is the fallback for the aspect ratio while the property holds
            // no sprite.
            width = _ui2DSprite.width;
            height = _ui2DSprite.height;
        }
        else
        {
            Core.LogError("Ngui2DSpriteBinding can't find UI2DSprite component: {0}", this);
        }
    }

    protected override void Unbind()
    {
        base.Unbind();

        // Unsubscribing before dropping the reference stops an old property from still calling
        // OnChange after a rebind.
        if (_sprite != null)
            _sprite.OnChange -= OnChange;
        _sprite = null;
    }

    protected override void Bind()
    {
        base.Bind();

        var context = GetContext(Path);

        if (context == null)
        {
            Debug.LogWarning("NguiTexture.UpdateBinding - context is null");
            return;
        }

        _sprite = context.FindProperty<Sprite>(Path, this);

        if (_sprite != null)
        {
            _sprite.OnChange += OnChange;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        // These locals shadow the cached fields, so a sprite's own size never overwrites the
        // stored design size.
        float width = this.width;
        float height = this.height;

        if(_sprite != null)
        {
            var currentSprite = _sprite.GetValue();
            if(currentSprite != null)
            {
                width = currentSprite.rect.width;
                height = currentSprite.rect.height;
            }
        }
        // A zero height gives a ratio of 1 instead of dividing by zero; a 200 by 100 sprite rect
        // gives 2.
        float ratio = height == 0 ? 1 : width / height;

        if (_ui2DSprite != null && _sprite != null)
        {
            _ui2DSprite.sprite2D = _sprite.GetValue();
            _ui2DSprite.aspectRatio = ratio;
            _ui2DSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        }
    }
}
