/*
 * Attribute carrying no data; its constructor accepts a Type and discards it.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute(Type type) { }
}
