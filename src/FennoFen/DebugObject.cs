/*
 * Keeps a static handle to the most recently enabled instance and, each time it is enabled, caches
 * through reflection the public properties tagged with DebugPropertyAttribute.
 * GetStringDebugProperties then reads each cached property's current value from this object and
 * returns the values in cache order. Subclasses supply the tagged properties, and the attribute is
 * inherited by overriding properties.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Reflection;
namespace FennoFen
{
    public class DebugObject : MonoBehaviour
    {
        public static DebugObject Instance;
        private SceneService sceneService;
        private PropertyInfo[] debugProperties;
        private void OnEnable()
        {
            // The last instance to be enabled wins, and disabling any instance sets Instance to
            // null.
            DebugObject.Instance = this;
            this.debugProperties = this.GetDebugProperties();
        }

        private void OnDisable()
        {
            DebugObject.Instance = null;
        }

        public virtual string[] GetStringDebugProperties()
        {
            return GetStringDebugProperties(this.debugProperties);
        }

        protected virtual string[] GetStringDebugProperties(PropertyInfo[] properties)
        {
            var stringList = new string[properties.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                var p = properties[i];
                // Every tagged property must return a string: the explicit cast throws
                // InvalidCastException for any other value type, while a null string passes
                // through as null.
                stringList[i] = (string)p.GetValue(this, null);
            }
            return stringList;
        }

        public virtual PropertyInfo[] GetDebugProperties()
        {
            // GetProperties() with no binding flags returns only public properties, so a tagged
            // private property is never listed; the inherit flag true also finds the attribute on
            // overridden properties.
            return this.GetType().GetProperties().Where(p => Attribute.IsDefined(p, typeof(DebugPropertyAttribute), true)).ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class DebugPropertyAttribute : Attribute
    {
    }
}
