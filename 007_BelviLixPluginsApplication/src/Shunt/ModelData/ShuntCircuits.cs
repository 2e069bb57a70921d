using BelviLix.Plugins.Models.Shunt;

namespace BelviLix.Plugins.Application.Shunt.ModelData
{
    /// <summary>
    /// The circuits a new shunt is connected to, as read from the drawing for the primary supply
    /// and return systems the user chose.
    /// </summary>
    public class ShuntCircuits
    {
        public PrimaryCircuit Primary { get; set; }
        public SecondaryCircuit Secondary { get; set; }

        /// <summary>
        /// Connects the shunt to these circuits; the primary flow follows from the secondary one.
        /// </summary>
        public void ApplyTo(BelviLix.Plugins.Models.Shunt.Shunt shunt)
        {
            Primary.CalculateFlow(Secondary);
            shunt.PrimCircuit = Primary;
            shunt.SecCircuit = Secondary;
        }
    }
}
