/*
 * Converts a DXF file into a GM model through DxfConverter, writing either into the caller's
 * stream or into a Base64 string.
 */
using System;
using System.IO;
using System.Linq;
using ModelConverter;

namespace BelviLix.Plugins
{
	public static class ModelHelper
	{
		/// <summary>
		/// If the file does not exist, the method returns 0 and leaves the stream untouched.
		/// Otherwise the stream is rewound to position 0 so the caller reads it from the start.
		/// </summary>
		public static int ToGmModel(string dxf, MemoryStream stream, bool drawInserts, bool draw3DFaces, bool drawSplines, bool drawLines, bool drawCircles)
		{
			if (!File.Exists(dxf))
			{
				return 0;
			}
			DxfConverter mc = new DxfConverter(dxf, drawInserts, draw3DFaces, drawSplines, drawLines, drawCircles);
			int ret = mc.ConvertToGmModel(ref stream);
			stream.Position = 0;
			return ret;
		}

		public static int ToGmModelString(string dxf, out string model, bool drawInserts, bool draw3DFaces, bool drawSplines, bool drawLines, bool drawCircles)
		{
			model = string.Empty;
			if (!File.Exists(dxf))
			{
				return 0;
			}
			MemoryStream stream = new MemoryStream();
			int ret = ToGmModel(dxf, stream, drawInserts, draw3DFaces, drawSplines, drawLines, drawCircles);
			model = Convert.ToBase64String(stream.ToArray());
			return ret;
		}
	}
}
