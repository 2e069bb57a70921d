/*
 * Writes a small DXF to a temp file and converts it to a base64 gm model string and to a stream.
 * It then reads the model back to count its nodes, and checks that a missing file yields no model.
 */
using System;
using System.IO;
using BelviLix.Plugins;
using Qdraw;
using Xunit;

namespace Security.Tests.P003_005
{
    public class ModelHelperTests
    {
        // One block with a lightweight polyline, inserted once; then a 3D face, a line, a spline and a circle.
        private const string Dxf =
            "0|SECTION|2|BLOCKS|0|BLOCK|2|B1|0|LWPOLYLINE|90|2|10|0|20|0|10|1|20|1|0|ENDBLK|0|ENDSEC|" +
            "0|SECTION|2|ENTITIES|0|INSERT|2|B1|10|5|20|0|30|0|" +
            "0|3DFACE|10|0|20|0|30|0|11|1|21|0|31|0|12|1|22|1|32|0|13|0|23|1|33|0|" +
            "0|LINE|10|0|20|0|30|0|11|2|21|2|31|2|" +
            "0|SPLINE|71|2|72|6|73|3|40|0|40|0|40|0|40|1|40|1|40|1|10|0|20|0|30|0|10|1|20|2|30|0|10|2|20|0|30|0|" +
            "0|CIRCLE|10|1|20|1|30|0|40|10|0|ENDSEC|0|EOF";

        /// <summary>
        /// Pipes in the DXF text become newlines because DXF holds one code or value per line; the
        /// GUID name keeps parallel runs from sharing a file.
        /// </summary>
        private static string WriteDxf()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            File.WriteAllText(path, Dxf.Replace('|', '\n') + "\n");
            return path;
        }

        [Fact]
        public void DxfFileBecomesGmModelThatReadsBack()
        {
            var dxf = WriteDxf();
            try
            {
                // Five nodes, one for each of the five entities in the ENTITIES section, when
                // every flag is on.
                Assert.Equal(5, ModelHelper.ToGmModelString(dxf, out var model, true, true, true, true, true));
                var read = new C3dGmodel();
                // The string output is base64; decoding it and loading it into a fresh model
                // proves the round trip.
                Assert.True(read.setGmModel(new MemoryStream(Convert.FromBase64String(model))));
                Assert.Equal(5, read.nmbOfNodes());

                var stream = new MemoryStream();
                // Turning the first three flags off leaves two nodes.
                Assert.Equal(2, ModelHelper.ToGmModel(dxf, stream, false, false, false, true, true));
                // The stream is expected to be rewound to the start, so a caller can read it
                // straight away.
                Assert.Equal(0, stream.Position);
            }
            finally
            {
                File.Delete(dxf);
            }
        }

        [Fact]
        public void MissingDxfGivesNoModel()
        {
            // A missing file returns 0 and an empty string instead of throwing.
            Assert.Equal(0, ModelHelper.ToGmModelString("/nonexistent.dxf", out var model, true, true, true, true, true));
            Assert.Equal(string.Empty, model);
        }
    }
}
