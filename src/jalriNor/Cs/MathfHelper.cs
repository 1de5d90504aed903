/*
 * Clamps floats, chiefly angles in degrees: Range clamps to bounds, Range360 wraps by one turn,
 * and EulerRange wraps and then clamps according to the signs of its bounds.
 */
using UnityEngine;

namespace jalriNor.Cs
{
    /// <summary>
    /// 针对Mathf数学类的扩充
    /// </summary>
    public class MathfHelper
    {
        /// <summary>
        /// 将value限制在the min and max values之间
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min">The minimum range value.</param>
        /// <param name="max">The maximum range value.</param>
        /// <returns></returns>
        public static float Range(float value, float min, float max)
        {
            // If min exceeds max, the result is always min.
            return Mathf.Max(min, Mathf.Min(max, value));
        }


        /// <summary>
        /// Wraps by a single 360 only: 370 gives 10 and -10 gives 350, but 730 gives 370, and 360
        /// itself stays 360.
        /// </summary>
        public static float Range360(float value)
        {
            if (value > 360)
            {
                value -= 360;
            }
            else if (value < 0f)
            {
                value += 360f;
            }
            return value;
        }

        /// <summary>
        /// 获得0到180的值,0,360,-360,-0
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minI"></param>
        /// <param name="maxI"></param>
        /// <returns></returns>
        public static float EulerRange(float value, float minI, float maxI)
        {
            // The bounds may be passed in either order.
            float min = Mathf.Min(minI, maxI);
            float max = Mathf.Max(minI, maxI);
            // Bounds straddle zero: the value is brought into the 0 to 360 form, and anything in
            // the gap between max and min + 360 snaps to the nearer bound. With -30 and 45, 350
            // stays 350 (that is, -10 degrees). 200 is 155 past 45 but only 130 short of 330, so
            // it becomes -30.
            if (min < 0 && max > 0)
            {
                if (value > 360)
                {
                    value -= 360;
                }
                else if (value < 0)
                {
                    value += 360;
                }
                if (value > max && value < min + 360f)
                {
                    value = ((value - max) > (min + 360f - value)) ? min : max;
                }
            }
            else if(min<0 && max < 0)
            {
                // Both bounds are negative: values are moved into the -360 to 0 form before
                // clamping. With -90 and -10, 300 becomes -60 and stays, while 400 becomes -320
                // and clamps to -90.
                if (value > 360)
                {
                    value -= 720;
                }
                else if (value>0)
                {
                    value -= 360;
                }
                value = Mathf.Max(min, Mathf.Min(max, value));
            }
            else
            {
                // Reached when neither bound is negative, and also when min is negative and max is
                // exactly 0. The value is wrapped once into the 0 to 360 form and then clamped.
                if (value > 360)
                {
                    value -= 360;
                }
                else if (value < 0)
                {
                    value += 360;
                }
                value = Mathf.Max(min, Mathf.Min(max, value));
            }
            return value;
        }
    }
}
