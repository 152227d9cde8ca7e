/*
 * Field-less event; handlers need only its type.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryCloseCurrentDialog : ZGameEventBase<StoryCloseCurrentDialog>
	{
	}
}
