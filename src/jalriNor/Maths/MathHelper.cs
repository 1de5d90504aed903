/*
 * Compares floats within an inclusive tolerance: with the default 0.01, 1.0 and 1.005 are equal,
 * while 1.0 and 1.02 are not.
 */
namespace jalriNor.Maths
{
    public class MathHelper
    {
        public const float DEFAULT_ERROR = 0.01f;

        public static bool Equal(float left, float right)
        {
            return Equal(left, right, DEFAULT_ERROR);
        }

        public static bool Equal(float left, float right, float error)
        {
            return UnityEngine.Mathf.Abs(left - right) <= error;
        }
    }
}
