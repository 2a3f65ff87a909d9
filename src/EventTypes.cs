/*
 * Concrete single-argument UnityEvent subclasses for int, float, string and bool payloads, usable
 * as event fields.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityIntEvent : UnityEvent<int> { }

public class UnityFloatEvent : UnityEvent<float> { }

public class UnityStringEvent : UnityEvent<string> { }

public class UnityBoolEvent : UnityEvent<bool> { }
