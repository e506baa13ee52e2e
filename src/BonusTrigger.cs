/*
 * Component that marks a trigger collider as either entrance or exit.
 */
using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class BonusTrigger : MonoBehaviour
{
	public Type type;

	public enum Type{
		ENTRACE,
		EXIT
	}

}
}
