// Stand-in for the DXF library netDxf: a block definition (BLOCK ... ENDBLK) and its entities.
using System.Collections.Generic;
using netDxf.Entities;

namespace netDxf.Blocks
{
    public class Block
    {
        public Block(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public List<EntityObject> Entities { get; } = new List<EntityObject>();
    }
}
