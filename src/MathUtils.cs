/// <summary>
/// Checks whether an angle in degrees lies within allowedAngle of any axis, returning on the first
/// match and false for an empty array; windows below zero wrap, so axis 0 with allowance 10 accepts
/// 350–360 and 0–10.
/// </summary>
public class MathUtils {

	public static bool isInsideAxes(float angle, float[] axes, float allowedAngle) {
		foreach (float axis in axes) {
			float minAngle = axis - allowedAngle;
			float maxAngle = axis + allowedAngle;
			if (minAngle < 0) {
				minAngle = 360 + minAngle;
				if (angle >= minAngle && angle <= 360 || angle >= 0 && angle <= maxAngle) {
					return true;
				}
			}
			else if (angle >= minAngle && angle <= maxAngle) {
				return true;
			}
		}
		return false;
	}
}
