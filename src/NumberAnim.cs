/*
 * Holds a number clamped to [min, max] and eases it toward a target. ChangeTo sets the target.
 * Each Update call moves the current value part of the remaining gap and writes the rounded value
 * to every label registered with AddUIText. Nothing moves unless Update is called; it scales by
 * Time.deltaTime, so it is meant to run once per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number shown on labels that runs to each new value at a given speed; Update moves it on.
/// </summary>
public class NumberAnim
{
    public enum IncType
    {
        VALUE,
    }

    private IncType _incType;
    private string _format;
    private double _min;
    private double _max;
    private double _current;
    private double _target;
    private float _speed = 1f;
    private List<Text> _labels = new List<Text>();

    public NumberAnim(IncType incType, string format, double min, double max, double value)
    {
        _incType = incType;
        _format = format;
        _min = min;
        _max = max;
        _current = Clamp(value);
        _target = _current;
    }

    public void AddUIText(Text label)
    {
        _labels.Add(label);
        Show();
    }

    /// <summary>
    /// Seconds the number takes to reach a new value.
    /// </summary>
    public void SetSpeed(float seconds)
    {
        _speed = seconds;
    }

    public void ChangeTo(double value)
    {
        _target = Clamp(value);
    }

    public void Update()
    {
        if (_current == _target)
        {
            return;
        }
        // Each step covers the remaining gap times deltaTime/speed, at least 1, so the number
        // slows near the end yet still lands; e.g. gap 100, deltaTime 0.02, speed 1 gives step 2.
        // A speed of zero or less jumps straight to the target.
        double step = _speed <= 0f ? double.MaxValue : System.Math.Max(1.0, System.Math.Abs(_target - _current) * Time.deltaTime / _speed);
        _current = _current < _target ? System.Math.Min(_target, _current + step) : System.Math.Max(_target, _current - step);
        Show();
    }

    private double Clamp(double value)
    {
        return System.Math.Min(_max, System.Math.Max(_min, value));
    }

    private void Show()
    {
        long value = (long)System.Math.Round(_current);
        string text = value == 0 ? "0" : value.ToString(_format);
        foreach (var label in _labels)
        {
            label.text = text;
        }
    }
}
