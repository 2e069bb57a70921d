using System;
using Xunit;

namespace Security.Tests.P005Models
{
    /// <summary>
    /// A fact over code that loads CustomerData, whose colours are WPF types: skipped under Mono,
    /// which has no PresentationCore.
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.Media.Color, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "Mono has no WPF.";
        }
    }
}
