/*
 * Provides dictionary types whose entries are edited through Unity's inspector. The non-generic
 * base carries the labels for the key column, the value column and the new-key prompt.
 * SerializableDictionary passes those labels through, while SerializableObjectDictionary limits
 * values to Unity objects and turns the selection area on.
 */
using UnityEngine;
using System;

/// <summary>
/// drawSelection is false unless a subclass sets it, as the object-valued variant does in its
/// constructor.
/// </summary>
public abstract class SerializableDictionary
{
    // to be able to hide a selection area in inspector
    public bool drawSelection;

    /// <summary>
    /// These defaults match the constructor's, so leaving out arguments yields the same labels.
    /// </summary>
    public string keyName = "Key";
    public string valueName = "Value";
    public string newKeyName = "New Key";

    /// <summary>
    /// The constructor arguments override the field initializers, because initializers run before
    /// the constructor body.
    /// </summary>
    public SerializableDictionary(string keyName = "Key", string valueName = "Value", string newKeyName = "New Key")
    {
        this.keyName = keyName;
        this.valueName = valueName;
        this.newKeyName = newKeyName;
    }
}

/// <summary>
/// Class that help your dictionary can be deserialize
/// Normal class: SerializableDictionary<string, AudioClip>
/// Class with inspector label: SerializableDictionary<string, AudioClip>("Sound name", "Sound clip", "Enter new sound name to add")
/// </summary>
/// <typeparam name="TKey">Type of Key</typeparam>
/// <typeparam name="TValue">Type of Value</typeparam>
[System.SerializableAttribute()]
public class SerializableDictionary<TKey, TValue> : AbstractSerializableDictionary<TKey, TValue>
{
    // inherited constructor
    public SerializableDictionary(string keyName = "Key", string valueName = "Value", string newKeyName = "New Key")
        : base(keyName, valueName, newKeyName) { }
}

/// <summary>
/// Class that help your dictionary can be deserialize
/// Normal class: SerializableObjectDictionary<string, AudioClip>
/// Class with inspector label: SerializableObjectDictionary<string, AudioClip>("Sound name", "Sound clip", "Enter new sound name to add"
/// </summary>
/// <typeparam name="TKey">Type of Key</typeparam>
/// <typeparam name="TValue">Type of Value</typeparam>
[System.SerializableAttribute()]
public class SerializableObjectDictionary<TKey, TValue> : AbstractSerializableDictionary<TKey, TValue> where TValue : UnityEngine.Object
{
    // inherited constructor
    public SerializableObjectDictionary(string keyName = "Key", string valueName = "Value", string newKeyName = "New Key")
        : base(keyName, valueName, newKeyName)
    {
        // show selection in inspector
        drawSelection = true;
    }
}
