/*
 * Declares an attribute with four settings that can be placed on assemblies, types, members,
 * parameters and delegates. It may be used several times on one target and is not passed on to
 * derived classes. Each setting is a plain read/write property over a private field, with no logic
 * of its own.
 */
using System;

[AttributeUsage(AttributeTargets.Assembly |
                AttributeTargets.Class |
                AttributeTargets.Struct |
                AttributeTargets.Enum |
                AttributeTargets.Method |
                AttributeTargets.Property |
                AttributeTargets.Field |
                AttributeTargets.Event |
                AttributeTargets.Interface |
                AttributeTargets.Parameter |
                AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
    // Fields
    private bool m_applyToMembers;
    private bool m_exclude;
    private string m_feature;
    private bool m_strip;

    public bool ApplyToMembers
    {
        get { return this.m_applyToMembers; }
        set { this.m_applyToMembers = value; }
    }

    public bool Exclude
    {
        get { return this.m_exclude; }
        set { this.m_exclude = value; }
    }

    public string Feature
    {
        get { return this.m_feature; }
        set { this.m_feature = value; }
    }

    public bool StripAfterObfuscation
    {
        get { return this.m_strip; }
        set { this.m_strip = value; }
    }

    // Constructors
    public ObfuscationAttribute()
    {
        // With these defaults, a bare use of the attribute means: apply to members, exclude,
        // feature "all", strip.
        this.m_applyToMembers = true;
        this.m_exclude = true;
        this.m_feature = "all";
        this.m_strip = true;
    }
}
