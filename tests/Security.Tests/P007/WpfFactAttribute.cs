using System;
using Xunit;

namespace Security.Tests.P007
{
    /// <summary>
    /// A fact over the models that hold WPF types (CustomerData's colours, the Media3D points of
    /// units, connections and product instances). Mono has no PresentationCore, so there such a
    /// model cannot be loaded and the fact is skipped; where WPF is installed it runs.
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        private static readonly bool WpfLoads =
            Type.GetType("System.Windows.Media.Color, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;

        public WpfFactAttribute()
        {
            if (!WpfLoads)
                Skip = "The models hold WPF types, which Mono does not have.";
        }
    }
}
