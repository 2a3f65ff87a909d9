using System;
using System.Reflection;

/// <summary>
/// Thrown by EncryptionExtensions; the message names what failed and in which method.
/// </summary>
public class EncryptionException : Exception
{
    public enum Code
    {
        EncryptionFailure,
        InvalidInputValues
    }

    public EncryptionException(Code code, MethodBase method) : this(code, null, method)
    {
    }

    public EncryptionException(Code code, Exception innerException, MethodBase method)
        : base(code + " in " + method.Name, innerException)
    {
    }
}
