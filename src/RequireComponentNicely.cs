using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// AllowMultiple lets one class declare several required component types.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponentNicely : Attribute 
	{
		public Type requiredType;
		public RequireComponentNicely( Type componentType )
		{
			requiredType = componentType;
		}
	}
}
