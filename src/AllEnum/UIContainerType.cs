/*
 * Five screen container regions, UICT_Top through UICT_Botoom, valued zero to four.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum UIContainerType
	{
		UICT_Top,
		UICT_Left,
		UICT_Center,
		UICT_Right,
		UICT_Botoom
	}
}
