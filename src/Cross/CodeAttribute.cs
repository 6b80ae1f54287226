using System;

namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// The developers who own code in this project.
    /// </summary>
    public enum Developers
    {
        ChangshengZhang,
        DTian,
        Moth,
        Noel,
        TSun
    }

    /// <summary>
    /// Marks a class with the developer who owns it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum, Inherited = false)]
    public sealed class CodeAttribute : Attribute
    {
        public Developers Developer { get; private set; }

        public CodeAttribute(Developers developer)
        {
            Developer = developer;
        }
    }
}
