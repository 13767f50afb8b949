// Stand-in for the Unity engine: UnityEngine.Assertions (a failed assertion throws AssertionException).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
        public static void IsNull(object value, string message = null) { if (!IsNullValue(value)) Fail("Value was not Null", message); }
        public static void IsNotNull(object value, string message = null) { if (IsNullValue(value)) Fail("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!EqualityComparer<T>.Default.Equals(actual, expected)) Fail("Values are not equal. Expected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (EqualityComparer<T>.Default.Equals(actual, expected)) Fail("Values are equal. Expected: " + expected + " != " + actual, message); }

        static bool IsNullValue(object value) { return value == null || (value is Object o && o == null); }
        static void Fail(string text, string message) { throw new AssertionException("Assertion failure. " + text, message); }
    }
}
