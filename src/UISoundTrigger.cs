/*
 * Adds a click-sound listener in Awake to every Button under this object, inactive ones included,
 * except those listed in ExcludeButtons. The same set of listeners is removed on destroy. Buttons
 * created after Awake get no sound unless TriggerSound is hooked to them directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UISoundTrigger : MonoBehaviour
{
    /// <summary>
    /// SFXs to play on button clicked
    /// </summary>
    public ESFXs SoundToTrigger = ESFXs.Click;

    public List<Button> ExcludeButtons;

    /// <summary>
    /// When false, Awake adds no listeners, leaving TriggerSound to be called from elsewhere.
    /// </summary>
    public bool AutoAdd = true;

    void Awake()
    {
        AddEventToButtons();
    }

    private void OnDestroy()
    {
        var _buttons = GetComponentsInChildren<Button>(true);

        foreach (var _button in _buttons)
        {
            if (ExcludeButtons.Contains(_button))
            {
                continue;
            }

            _button.onClick.RemoveListener(TriggerSound);
        }
    }

    private void AddEventToButtons()
    {
        if(!AutoAdd)
        {
            return;
        }
        var _buttons = GetComponentsInChildren<Button>(true);

        foreach (var _button in _buttons)
        {
            if(ExcludeButtons.Contains(_button))
            {
                continue;
            }

            _button.onClick.AddListener(TriggerSound);
        }
    }

    /// <summary>
    /// Play sound in soundController
    /// </summary>
    public void TriggerSound()
    {
        MonoSingleton<SoundManager>.Instance.PlaySound(SoundToTrigger, null);
    }
}
