/*
 * Declares an empty Internal class with no members or behaviour.
 */
using UnityEngine;

namespace Telretor.Platform
{
	public class Internal
	{
	}
}
