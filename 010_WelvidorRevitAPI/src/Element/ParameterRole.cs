/*
 * Roles passed to IParametricElement.UpdateParameters; only Area is defined.
 */
namespace Welvidor.RevitAPI.Element
{
    public enum ParameterRole
    {
        Area
    }
}
