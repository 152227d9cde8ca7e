/*
 * Shows short text prompts raised by the tip and image prompt events. Each prompt lives for
 * showDuration seconds, and the label always shows the newest one still alive. Update drops
 * expired prompts, redraws the label, then runs each dropped prompt's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the game's short prompts (tips, image prompts) over the dialogs for a while, newest last.
/// </summary>
public class ZCommonPromptLayer : ZComponentBase
{
    public class PromptUnit
    {
        public delegate void Callback();

        public string text;
        public float endTime;
        public Callback callback;
    }

    public Text promptLabel;
    public float showDuration = 2f;

    private List<PromptUnit> _units = new List<PromptUnit>();

    public List<PromptUnit> units
    {
        get { return _units; }
    }

    private void Awake()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.PromptShowTip>(e => Show(e.text, null));
        ec.Listen<GameEvents.PromptShowImage>(e => Show(e.text, e.callback));
    }

    public void Show(string text, PromptUnit.Callback callback)
    {
        // For example, Time.time 10 with a duration of 2 gives an endTime of 12.
        _units.Add(new PromptUnit { text = text, endTime = Time.time + showDuration, callback = callback });
        Refresh();
    }

    private void Update()
    {
        // Walking backwards lets RemoveAt run without skipping an entry. Refresh runs before the
        // callback, so the label already shows the remaining prompt by then.
        for (int i = _units.Count - 1; i >= 0; i--)
        {
            var unit = _units[i];
            if (Time.time < unit.endTime)
            {
                continue;
            }
            _units.RemoveAt(i);
            Refresh();
            if (unit.callback != null)
            {
                unit.callback();
            }
        }
    }

    private void Refresh()
    {
        if (promptLabel != null)
        {
            // With no prompts left the label is emptied.
            promptLabel.text = _units.Count > 0 ? _units[_units.Count - 1].text : string.Empty;
        }
    }
}
