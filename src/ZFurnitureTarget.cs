/*
 * Declares a furniture-specific type with no members beyond ZUserResourceTarget.
 */
using UnityEngine;
using LitJson;

public class ZFurnitureTarget : ZUserResourceTarget {
}
