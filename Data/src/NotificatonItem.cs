/*
 * Bindable item for one notification: its text, whether it is a present, and the list of presents.
 * A numeric id and a sound name are kept as plain fields. The property holders are private, so
 * code outside the class uses the plain Text, PresentsList and IsPresent properties. DoExpired
 * lets the owner raise the Expired event.
 */
using EZData;
using EZData.Generated;
using System.Collections.Generic;
using UnityEngine;
using Data;


public class NotificatonItem : Context
{
    /*
     * Property name="Text" type="string" value="null" description="Text"
     */
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { _privateTextProperty.SetValue(value); }
    }

    /*
     * Property name="PresentsList" type="List<PresentData>" value="null" description="list of presents"
     */
    private readonly Property<List<PresentData>> _privatePresentsList = new Property<List<PresentData>>();
    private Property<List<PresentData>> PresentsListProperty
    {
        get { return _privatePresentsList; }
    }
    public List<PresentData> PresentsList
    {
        get { return PresentsListProperty.GetValue(); }
        set { _privatePresentsList.SetValue(value); }
    }

    public int id;
    public string sound;

    /// <summary>
    /// Raised only through DoExpired; its handlers take no arguments.
    /// </summary>
    public event EmptyHandler Expired;
    /*
     * Property name="IsPresent" type="bool" value="false" description="flag - whether it is a gift or a new event"
     */
    private readonly Property<bool> _privateIsPresentProperty = new Property<bool>();
    private Property<bool> IsPresentProperty
    {
        get { return _privateIsPresentProperty; }
    }
    public bool IsPresent
    {
        get { return IsPresentProperty.GetValue(); }
        set { _privateIsPresentProperty.SetValue(value); }
    }

    /// <summary>
    /// Raises Expired with no arguments, and does nothing when no handler is subscribed.
    /// </summary>
    public void DoExpired()
    {
        if (Expired != null) Expired();
    }
}
