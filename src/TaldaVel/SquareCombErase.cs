/*
 * Value struct that pairs a fly count with a message string and an unsigned delay.
 */
using UnityEngine;

namespace TaldaVel
{
	public struct SquareCombErase
	{
		public int flyCount;
		public string msg;
		public uint delay;
	}

}
