/*
 * Static float and angle helpers. ClampValue limits a value to a range. AngleDir gives the side of
 * a turn as plus or minus 1, and AngleDiff multiplies the unsigned angle by that sign to give
 * signed degrees. NormalizeAngle and SmallestDiffBetweenAngles wrap a value toward -180 to 180
 * with one 360 step. LinearFunc and LinearFuncPow map a value from one range onto another, the
 * second along a power curve.
 */
using UnityEngine;

namespace GalraTix{
  public class UtilsMath {

		
		public static float ClampValue(float val, float min, float max){
			
			if (val < min)
				return min;
			if (val > max)
				return max;
			
			return val;
		}
		
		public static float AngleDir(Vector2 fwd, Vector2 targetDir){
			Vector3 fwd3 = new Vector3(fwd.x, fwd.y, 0.0f);
			Vector3 targetDir3 = new Vector3(targetDir.x, targetDir.y, 0.0f);
			// Vector3.forward is the normal of the XY plane, so fwd (1,0) and target (0,1), a
			// counter-clockwise turn, give +1.
			return AngleDir(fwd3, targetDir3, Vector3.forward);
		}
		
		public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
			Vector3 perp = Vector3.Cross(fwd, targetDir);
			// The cross product's component along up is positive when targetDir lies
			// counter-clockwise from fwd about up, taking the vectors as plain x, y, z components.
			float dir = Vector3.Dot(perp, up);
			
			// Zero, from parallel or opposite vectors, counts as positive and returns 1.
			if (dir >= 0.0f) {
				return 1.0f;
			} else if (dir < 0.0f) {
				return -1.0f;
			} else {
				return 0.0f;
			}
		}
		
		public static float AngleDiff(Vector3 fwd, Vector3 targetDir, Vector3 upDir){
			float angle = Vector3.Angle(fwd, targetDir);
			// Vector3.Angle is unsigned, 0 to 180; for example 90 degrees times a sign of -1 gives
			// -90.
			return angle * AngleDir(fwd, targetDir, upDir);
		}
	
		public static float AngleDiff(Vector2 fwd, Vector2 targetDir){
			float angle = Vector2.Angle(fwd, targetDir);
			return angle * AngleDir(fwd, targetDir);
		}
		
		/// <summary>
		/// One 360 step is applied, so only inputs from -540 to 540 land within range; 270 becomes
		/// -90.
		/// </summary>
		public static float NormalizeAngle (float angle) {
			if (angle > 180f)
				angle -= 360f;
			if (angle < -180f)
				angle += 360f;
			return angle;
		}
		
		public static float CalculateAngle(Vector3 from, Vector3 to) {
			// For points in the XY plane, the z Euler angle from 0 to 360 measures to-from from
			// world up; a direction of (-1,0,0) gives 90.
			return Quaternion.FromToRotation(Vector3.up, to - from).eulerAngles.z;
		}
		
		public static float SmallestDiffBetweenAngles(float from, float to){
			// Example: from 350 to 10 gives -340, wrapped to +20.
			float diff = to - from;
			if (diff > 180.0f){
				diff -= 360.0f;
			}
			if (diff < -180.0f){
				diff += 360.0f;
			}
			return diff;
		}
		
		//////////////////////////////////////////////////////////////////////////////////
		
		public static float LinearFunc(float x1, float x2, float y1, float y2, float x){
			// Returns 0 with a warning when x lies outside x1 to x2 or x1 is not below x2.
			// Example: x1 0, x2 10, y1 100, y2 200 and x 5 give 150.
			if (x1 < x2 && x >= x1 && x <= x2){
				return (x - x1)/(x2 - x1) * (y2-y1) + y1;
			}

			Debug.LogWarning("Error linear function!");
			return 0;
		}

		public static float LinearFuncPow(float x1, float x2, float y1, float y2, float x, float sqPower){
			if (x1 < x2 && x >= x1 && x <= x2){
				float factor = (x - x1)/(x2 - x1);
	
				// The power reshapes the curve: factor 0.5 with sqPower 2 gives 0.25, so the
				// output rises slowly at first.
				float finalFactor = Mathf.Pow(factor, sqPower);
	
				return finalFactor * (y2-y1) + y1;
			}

			Debug.LogWarning("Error linear function!");
			return 0;
		}
		
		/// <summary>
		/// Returns the sign of the input as 1, -1, or 0 for zero.
		/// </summary>
		public static float GetRawValue(float _input){
			float value = 0.0f;
			if (_input > 0)
				value = 1.0f;
			if (_input < 0)
				value = -1.0f;
			
			return value;
		}
		
	}
}
