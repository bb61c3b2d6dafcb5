using System;

namespace DRABELIA
{
    /// <summary>
    /// Marks a type whose names an obfuscator must keep.
    /// </summary>
    public class DoNotObfuscateUGUIAttribute : Attribute
    {
    }
}
