using System;

namespace UnityExtensions
{
    /// <summary>
    /// Convention to ensure a proper order in execution when subscribing and unsubscribing to events
    /// 1. Special events, such as those that use Subscribers instead of += operator
    /// 2. += operator event subscriptions in alphabetical order
    /// 3. null checks only after the "subscribed" events
    /// 4. Only normal event handler declarations after the null check
    /// 5. Anonymous event subscriptions in alphabetically order, after declarations
    /// 
    /// When unsubscribing you only need 2 and 3, usually, but for consistency sake add any other necessary steps
    /// </summary>

    public static class DelegateExtensions
    {
        public static void InvokeEvent(this Action eventAction)
        {
            if (eventAction == null)
            {
                D.Warn("Attempt to invoke an event with no subscribers");
                return;
            }

            Delegate[] invokeList = eventAction.GetInvocationList();

            if (invokeList != null)
            {
                foreach (Delegate action in invokeList)
                {
                    action.Method.Invoke(action.Target, null);
                }
            }
        }

        public static void InvokeEvent<T>(this Action<T> eventAction, T param)
        {
            if (eventAction == null)
            {
                D.Warn("Attempt to invoke an event with no subscribers");
                return;
            }

            Delegate[] invokeList = eventAction.GetInvocationList();

            if (invokeList != null)
            {
                foreach (Delegate action in invokeList)
                {
                    object[] methodParams = { param };
                    action.Method.Invoke(action.Target, methodParams);
                }
            }
        }

        public static void InvokeEvent<T1, T2>(this Action<T1, T2> eventAction, T1 param1, T2 param2)
        {
            if (eventAction == null)
            {
                D.Warn("Attempt to invoke an event with no subscribers");
                return;
            }

            Delegate[] invokeList = eventAction.GetInvocationList();

            if (invokeList != null)
            {
                foreach (Delegate action in invokeList)
                {
                    object[] methodParams = { param1, param2 };
                    action.Method.Invoke(action.Target, methodParams);
                }
            }
        }

        public static void InvokeEvent<T1, T2, T3>(this Action<T1, T2, T3> eventAction, T1 param1, T2 param2, T3 param3)
        {
            if (eventAction == null)
            {
                D.Warn("Attempt to invoke an event with no subscribers");
                return;
            }

            Delegate[] invokeList = eventAction.GetInvocationList();

            if (invokeList != null)
            {
                foreach (Delegate action in invokeList)
                {
                    object[] methodParams = { param1, param2, param3 };
                    action.Method.Invoke(action.Target, methodParams);
                }
            }
        }

        public static void InvokeEvent(this BELRENEXAction eventAction, params object[] param)
        {
            if (eventAction == null)
            {
                D.Warn("Attempt to invoke an event with no subscribers");
                return;
            }

            Delegate[] invokeList = eventAction.GetInvocationList();

            if (invokeList != null)
            {
                foreach (Delegate action in invokeList)
                {
                    object[] methodParams = { param };
                    action.Method.Invoke(action.Target, methodParams);
                }
            }
        }
    }
}
