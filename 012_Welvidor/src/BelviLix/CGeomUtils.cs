/*
 * Declares an internal class whose only member is an empty public constructor, so it holds no
 * state and does nothing.
 */
namespace Welvidor.BelviLix
{
    internal class CGeomUtils
    {
        public CGeomUtils()
        {
        }
    }
}
