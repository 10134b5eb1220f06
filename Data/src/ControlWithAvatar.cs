/*
 * Base control that holds a bindable avatar texture, which subclasses fill by calling InitAvatar.
 */
using EZData;
using UnityEngine;

public class ControlWithAvatar : DynamicControl {
    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }

    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    public ControlWithAvatar(string prefabName = null) : base(prefabName) { }

    protected void InitAvatar(string avatarUrl) {
        string url = avatarUrl;

        // A null or empty URL loads the default avatar. A URL containing "http" anywhere is handed
        // to the helper with AvatarProperty as its target. Anything else is loaded as a Resources
        // path.
        if (string.IsNullOrEmpty(url)) Avatar = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
        else if (url.IndexOf("http") >= 0) Helper.GetUserFBAvatar(url, AvatarProperty);
        else Avatar = Resources.Load<Texture2D>(url);
    }
}
