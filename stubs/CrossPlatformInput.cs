// Stand-in for Standard Assets' cross-platform input: axis values that the host sets in place of a
// mouse or touch device.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }
}
