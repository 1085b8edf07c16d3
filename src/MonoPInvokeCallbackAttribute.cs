/*
 * An attribute that takes a Type and stores nothing, so only its presence matters.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute(Type type) {
	}
}
