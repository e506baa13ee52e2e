/*
 * Attribute naming a component type a class depends on; several can be stacked on one class.
 */
using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponentNicelyAttribute : Attribute 
	{
		public Type requiredType;
		public RequireComponentNicelyAttribute( Type componentType )
		{
			requiredType = componentType;
		}
	}
}
