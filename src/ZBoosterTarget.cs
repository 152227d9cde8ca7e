/*
 * Empty subclass that marks a booster as a user resource target.
 */
using UnityEngine;

public class ZBoosterTarget : ZUserResourceTarget
{
}
