// Small working replacement for the [EditorButton] attribute: Unity's inspector button is not
// rebuilt, so pressing it is calling the method (a test does so through reflection).
using System;

[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : Attribute { }
