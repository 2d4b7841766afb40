/*
 * Declares enums for easing curves, rain intensity from none to heaviest, and sound play modes.
 * Each member has an explicit value, so serialized integers keep their meaning if the members are
 * reordered.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public enum EaseType
{
    Linear = 0,
    EaseInQuad = 1,
    EaseOutQuad = 2,
    EaseInOutQuad = 3,
    EaseInCubic = 4,
    EaseOutCubic = 5,
    EaseInOutCubic = 6,
    EaseInQuart = 7,
    EaseOutQuart = 8,
    EaseInOutQuart = 9,
    EaseInQuint = 10,
    EaseOutQuint = 11,
    EaseInOutQuint = 12,
    EaseInSine = 13,
    EaseOutSine = 14,
    EaseInOutSine = 15,
    EaseInExpo = 16,
    EaseOutExpo = 17,
    EaseInOutExpo = 18,
    EaseInCirc = 19,
    EaseOutCirc = 20,
    EaseInOutCirc = 21,
}
/// <summary>
/// Levels are ordered by rising intensity, with SinLluvia as 0.
/// </summary>
[Serializable]
public enum TipoLluvia
{
    SinLluvia = 0,
    Suave = 1,
    Modelada = 2,
    Fuerte = 3,
    Intensa = 4,
}
[Serializable]
public enum TipoPlay
{
    Continua = 0,
    UnaVez = 1,
    Aleatorio = 2,
    UnaRepite = 3,
}
