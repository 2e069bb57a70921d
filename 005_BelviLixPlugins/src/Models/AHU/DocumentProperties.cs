/*
 * A plain list of document entries that adds no members of its own.
 */
using System.Collections.Generic;

namespace BelviLix.Plugins.Models.AHU
{
	public class DocumentProperties : List<DocumentProperty>
	{
	}
}
