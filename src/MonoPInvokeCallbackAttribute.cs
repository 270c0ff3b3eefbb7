/*
 * Carries no data; the constructor ignores its type argument.
 */
using System;
// 为了让IL2CPP支持不适用的函数支持回调所添加的attribute
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
