/*
 * Holds an operating area as a shape type plus two native float arrays, and releases native state
 * through the dispose pattern: explicit Dispose takes the DisposeInternal path, while the
 * non-disposing path calls finalizeNative.
 */
using System;

namespace Welvidor.RevitCommonUtils
{
	public partial class COperatingArea : IDisposable
	{
		public short shapeType { get; set; }

		/// <summary>
		/// Returns the pointer itself, so callers share the same native array rather than a copy.
		/// </summary>
		public unsafe CFloatArray* oprRadius_mm { get { return m_oprRadius_mm; } }
		public unsafe CFloatArray* oprAngle_deg { get { return m_oprAngle_deg; } }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				unsafe
				{
					DisposeInternal();
				}
			}
			else
			{
				unsafe
				{
					finalizeNative();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		#region private members
		protected unsafe CFloatArray* m_oprRadius_mm;
		protected unsafe CFloatArray* m_oprAngle_deg;
		#endregion
	};
}
