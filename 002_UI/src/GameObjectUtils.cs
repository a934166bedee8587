/*
 * Null check for MonoBehaviours that covers both Unity's overloaded equality and plain reference
 * null.
 */
using System;
using UnityEngine;

public static class GameObjectUtils
{
    public static bool IsNULL(MonoBehaviour monoBehaviour) { return ((monoBehaviour == null) || object.Equals(monoBehaviour, null)); }
}
