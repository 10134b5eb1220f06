/*
 * Shows a competition info block of fixed height 261 whose icon is downloaded from a URL into a
 * bindable texture property. CreateControls starts the download as a coroutine on Core.Instance,
 * but only when the URL is non-empty. Once the request completes, the coroutine writes the texture
 * into the property and then calls the optional callback. Clean stops a download that
 * CreateControls started and drops its handle.
 */
using UnityEngine;

using System.Collections;
using EZData;

public class SystemCompetitionInfoControl : DynamicControl
{
    private readonly string _imageUrl;

    private Coroutine _coroutine;

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    public SystemCompetitionInfoControl(string imageUrl) : base("Mail/System/Block/CompetitionInfoBlock")
    {
        _imageUrl = imageUrl;
    }

    public Property<Texture2D> IconProperty
    {
        get
        {
            return this._privateIconProperty;
        }
    }

    public Texture2D Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(0, 261, 0);
        }
    }

    public override void Clean()
    {
        base.Clean();
        // With no download started, there is nothing to stop; clearing the handle makes a second
        // Clean return here.
        if (_coroutine == null) return;
        Core.Instance.StopCoroutine(_coroutine);
        _coroutine = null;
    }

    //
    // Protected members
    //

    protected override void CreateControls()
    {
        base.CreateControls();

        if (_imageUrl.Length > 0)
        {
            // The coroutine is hosted on Core.Instance rather than on this control, so it keeps
            // running until Clean stops it; an empty URL leaves the icon unset.
            _coroutine = Core.Instance.StartCoroutine(GetCoroutine(_imageUrl, IconProperty, null));
        }

        Update();
    }

    private static IEnumerator GetCoroutine(string url, Property<Texture2D> property = null, ParameterHandler<Texture2D> doneCallback = null)
    {
        var www = new WWW(url);

        // Execution resumes only after the request finishes, so the property is set before the
        // callback runs.
        yield return www;
        if (property != null)
        {
            property.SetValue(www.texture);
        }
        
        if (doneCallback != null)
        {
            doneCallback(www.texture);
        }
    }
}
