// Stand-in for the GOLD parser engine's helpers (com.calitha.commons): ResourceUtil reads a byte[] kept
// under a name in an assembly's embedded .resources file.
using System.Reflection;
using System.Resources;

namespace com.calitha.commons
{
    public static class ResourceUtil
    {
        public static byte[] GetByteArrayResource(Assembly assembly, string baseName, string resourceName)
        {
            return (byte[])new ResourceManager(baseName, assembly).GetObject(resourceName);
        }
    }
}
