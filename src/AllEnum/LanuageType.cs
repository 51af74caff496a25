/*
 * Language choices: Chinese is zero and so the default, and English is one.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum LanuageType
	{
		Chinese,
		English
	}
}
