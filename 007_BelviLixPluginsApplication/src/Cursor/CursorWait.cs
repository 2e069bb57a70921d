/*
 * A using block over a CursorWait shows the WinForms wait cursor and restores the previous cursor
 * on Dispose.
 */
using System;
using System.Windows.Forms;

namespace BelviLix.Plugins.Application.Cursor
{
  public class CursorWait : CursorStyle
  {
    public CursorWait() : base(Cursors.WaitCursor)
    {
    }
  }

  public class CursorStyle : IDisposable
  {
    /// <summary>
    /// The field initializer runs before the constructor body, so the old cursor is captured before
    /// it is replaced.
    /// </summary>
    private System.Windows.Forms.Cursor saved = System.Windows.Forms.Cursor.Current;

    public CursorStyle(System.Windows.Forms.Cursor newCursor)
    {
      System.Windows.Forms.Cursor.Current = newCursor;
    }

    public void Dispose()
    {
      System.Windows.Forms.Cursor.Current = saved;
    }
  }
}
